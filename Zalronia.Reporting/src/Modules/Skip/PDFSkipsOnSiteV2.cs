/*
 * Builds a landscape A4 PDF report of skip order products into an in-memory stream using
 * iTextSharp. The constructor creates the document, stream and writer and attaches page events
 * that draw a header and footer on each page. GeneratePDF opens the document, writes the optional
 * description, the parameters and the optional graph, then hands the product table to
 * GenerateReportData before closing the document. Each call opens and closes the shared document
 * and returns the same stream.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using static FenbeNia.SkipOrderHelper;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipsOnSiteV2 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int,string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        public PDFSkipsOnSiteV2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen)
        {
            // Rotating A4 gives a landscape page; the Document constructor takes margins as left,
            // right, top, bottom, so the arguments are reordered to match.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop,
                paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            ReportParamaters = new Dictionary<string, string>();

            // The writer is bound to the document and stream here, before Open, so the page event
            // below is in place for the first page.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            

            // CloseStream decides whether closing the document also closes the memory stream; when
            // it is false the stream stays readable after GeneratePDF.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<SkipOrderProduct> data,Dictionary<string,string> reportParamaters)
        {
            ReportTitle = reportTitle;
            // Replaces the empty dictionary created in the constructor with the caller's
            // parameters.
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            if(!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription +"\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            if(ReportParamaters.Count > 0)
            {
                // Parameters are added as chunks, so they flow inline rather than one per
                // paragraph, e.g. "Depot : North     Type : Full     ".
                foreach(KeyValuePair<string,string> parameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }

            }

            // One blank paragraph separates the heading block from what follows, but only when
            // something was written above.
            if(!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // The graph is drawn at 60 percent of its natural size.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);


            PDFDocument.Close();

            // A still-open stream is rewound so the caller reads the PDF from its first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        


        private void GenerateReportData(List<SkipOrderProduct> data)
        {

            try {

            
                //Add some space before the table
                PDFDocument.Add(new Paragraph(" "));

                // Ten relative column widths total 120, so the delivery column takes 30/120, a
                // quarter of the table width.
                PdfPTable table = CreateTable(new float[] { 10f, 10f, 10f,10f,30f,10f,10f,10f,10f,10f }, 4, 0.4f, "black");

                // The table spans 98 percent of the width between the page margins.
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 10f, 10f, 10f, 10f, 30f, 10f, 10f, 10f, 10f, 10f});

                // DefaultCell alignment applies to cells added after it is set, so it is switched
                // before each group: centred for order and date, left for account, address and
                // delivery, centred for the rest.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Taken Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Address No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Delivery", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Days Old", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Last Job Status", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Last Job Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Last Job Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                

                // Each product adds exactly ten cells, filling one row; an empty list leaves only
                // the header row.
                foreach (SkipOrderProduct d in data)
                {
                    Font f = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(d.OrderNo, f));
                    // A missing date still adds an empty cell so the following cells stay in their
                    // columns.
                    table.AddCell(new Phrase(d.LastJobDateTaken.HasValue ? d.LastJobDateTaken.Value.ToShortDateString() : "", f));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(d.AccountCode, f));
                    table.AddCell(new Phrase(d.AddressNo,f));
                    string delivery =  d.DeliveryName;
                    if (!string.IsNullOrEmpty(d.DeliveryLine1))
                    {
                        delivery += ", " +  d.DeliveryLine1;
                    }

                    table.AddCell(new Phrase(delivery, f));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(d.Product,f));
                    table.AddCell(new Phrase(d.DaysOld,f));
                    table.AddCell(new Phrase(d.LastJobStatus, f));
                    table.AddCell(new Phrase(d.LastJobType,f));
                    table.AddCell(new Phrase(d.LastJobTicketNo.ToString(), f));

                }

                // Alignment is set back to left once all rows are added.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
               
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception e)
            {
                // Any failure while building the table is passed on to the caller.
                string error = e.Message;
                throw;
            }
            

        }

        




        #region PDFEvents

        /// <summary>
        /// Attached to the writer in the constructor, so both handlers run for every page of this
        /// document.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Draws the header through the writer passed in, so it belongs to the document
                // being built.
                PDFBase.RenderHeader(document, writer);
            }
            /// <summary>
            /// Runs as each page finishes, including the last page when the document is closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
        #endregion

    }


   
    
}
