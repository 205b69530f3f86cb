/*
 * Produces a landscape A4 list of job items as a PDF in a memory stream. GeneratePDF writes the
 * optional description and a single line of parameter pairs, then one ten-column bordered table
 * holding a header row and a row per job. A nested event handler renders PDFBase's header and
 * footer at each page start and end. Call the constructor, then GeneratePDF; its Close finishes
 * the writer bound in the constructor.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Modules.Material
{
    public class PDFMaterialsTBC : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document. The page events use the writer they are
        /// handed.
        /// </summary>
        private PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }


        public PDFMaterialsTBC(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Set up report PDF, and memorystream
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // specify if PDFWriter should close stream after finished
            CloseStream = closeWriterOpen;
            // When true, PDFDocument.Close closes DocumentMemoryStream, so GeneratePDF does not
            // rewind it.
            pdfWrite.CloseStream = CloseStream;
        }


        public MemoryStream GeneratePDF(string reportTitle, List<JobItem> data, Dictionary<string, string> reportParamaters)
        {
            // Store report title for later
            ReportTitle = reportTitle;
            // Replaces the empty dictionary made in the constructor, and a null argument fails at
            // the Count check below.
            ReportParamaters = reportParamaters;

            //Open Document Object
            PDFDocument.Open();

            if(!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // remove Report Title and Report Parameters from the top as this will be on every page in the header
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> param in ReportParamaters)
                {
                    // Each pair becomes an inline chunk ending in five spaces, so every parameter
                    // shares one line.
                    PDFDocument.Add(new Chunk(param.Key + " : " + param.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // Adds a break only when something was written above, ending the chunk line.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }


            // pring report data
            GenerateReportData(data);

            //Close Document Object
            PDFDocument.Close();


            // if not told to close stream, set position to begining
            if (CloseStream == false)
            {
                // Rewinds the open stream so the caller reads from the beginning.
                DocumentMemoryStream.Position = 0;
            }

            // return memory stream for displaying to web user
            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<JobItem> data)
        {
            try
            {
                // This blank paragraph comes before the table, in addition to any break written in
                // GeneratePDF.
                PDFDocument.Add(new Paragraph(" "));
                // The relative widths total 100; the delivery column gets 32 and the others 6 to
                // 10.
                PdfPTable table = CreateTable(new float[10] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f }, 4f, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f});


                // add column headers         

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Address No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Delivery", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Waste Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Zone", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));


                // make table collumns font
                Font rowFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                // Empty data leaves a table with only the header row.
                foreach (JobItem item in data)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    table.AddCell(new Phrase(item.TicketNo, rowFont));
                    table.AddCell(new Phrase(item.OrderNo, rowFont));
                    // A missing date gives an empty cell; otherwise the short date follows the
                    // current culture.
                    table.AddCell(new Phrase(item.DateIn.HasValue ? item.DateIn.Value.ToShortDateString() : "", rowFont));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(item.AccountCode, rowFont));
                    table.AddCell(new Phrase(item.DeliveryAddressNo, rowFont));
                    var addressLineString = item.DeliveryAddressName;
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
                    {
                        addressLineString = addressLineString + ", " + item.DeliveryAddressLine1;
                    }
                    table.AddCell(new Phrase(addressLineString, rowFont));
                    // Centered for the last four columns, and reset at the start of the next row.
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(item.Product, rowFont));
                    table.AddCell(new Phrase(item.WasteType, rowFont));
                    table.AddCell(new Phrase(item.Zone, rowFont));
                    table.AddCell(new Phrase(item.Type, rowFont));

                }

                // add table to page
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (System.Exception e)
            {
                // Errors are passed on to the caller instead of returning a PDF holding only
                // the header text and parameters.
                string u = e.Message;
                // Rethrows, so GeneratePDF exits before PDFDocument.Close runs.
                throw;
            }
        }

        //---------------------------------------------------------------
        //Inner class to add the Header and Footer
        //---------------------------------------------------------------
        public class itsEvents : PdfPageEventHelper
        {

            /// <summary>
            /// Runs as each new page begins, including the first when the document opens.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in for the document being built.
                PDFBase.RenderHeader(document, writer);
            }
           
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
