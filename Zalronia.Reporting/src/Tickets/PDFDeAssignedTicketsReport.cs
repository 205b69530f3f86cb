/*
 * Builds a landscape A4 PDF listing de-assigned job tickets into an in-memory stream. The
 * constructor binds a Document and PdfWriter to a MemoryStream and attaches a page-event handler,
 * so the shared PDFBase header and footer are drawn on every page. GeneratePDF opens the document
 * and writes, in order, the optional description, the parameter line, an optional scaled graph and
 * the ticket table from GenerateReportData. It then closes the document and returns the stream.
 * The constructor must run before GeneratePDF, because the writer and stream it creates are the
 * ones GeneratePDF fills.
 */
using static FenbeNia.OperationsHelper;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using System.Collections.Generic;
using System;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Tickets
{
    /// <summary>
    /// Renders de-assigned job tickets as one landscape A4 table, one row per JobItem.
    /// </summary>
    public class PDFDeAssignedTicketsReport : Zalronia.Reporting.PDFBase
    {
        /// <summary>
        /// The writer created for this report's document.
        /// </summary>
        private PdfWriter pdfWrite = null;
        /// <summary>
        /// GeneratePDF sets this from its argument, and each entry is written as a "key : value"
        /// run.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;
    
        /// <summary>
        /// The writer raises these events for each page it emits, so the header and footer repeat
        /// when the table spills onto later pages.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            // Override OnStartPage to print the header
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                Zalronia.Reporting.PDFBase.RenderHeader(document, writer);
            }
                  
            // Override OnEndPage to print the footer
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                Zalronia.Reporting.PDFBase.RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// Margins are passed to Document in left, right, top, bottom order.
        /// </summary>
        public PDFDeAssignedTicketsReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotate swaps the A4 width and height, which gives the wide landscape page the
            // ten-column table needs.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to both the document and the stream, so everything added
            // to PDFDocument ends up in DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler is attached before GeneratePDF calls Open, so the first page also raises
            // OnStartPage.
            pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes the MemoryStream, and GeneratePDF then
            // skips rewinding it.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }      
      
        /// <summary>
        /// reportParamaters must not be null. When CloseStream is false the returned stream is
        /// positioned at 0, ready to read.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle,
           List<JobItem> data, Dictionary<string, string> reportParamaters
            )
        {
            // Title and parameters are assigned before Open, which starts the first page and
            // raises its OnStartPage event.
            ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;

            // Content can only be added after Open, so every Add below depends on this call.
            PDFDocument.Open();
            
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                
                PDFDocument.Add(
                    new Paragraph(
                      ReportDescription + "\n\n", 
                      FontFactory.GetFont("Helvetica", 8, Font.NORMAL)
                    )
               );
            }

            if (this.ReportParamaters.Count > 0)
            {

                foreach (KeyValuePair<string, string> entry in this.ReportParamaters)
                {
                    // Chunks run on without line breaks, so parameters share a line and wrap only
                    // when it fills, for example "Depot : North     Status : Open     ".
                    PDFDocument.Add(
                    new Chunk(
                          entry.Key + " : " + entry.Value + "     ",
                          FontFactory.GetFont("Helvetica", 8, Font.NORMAL)
                        )
                    );
                }
            }

            // Adds spacing only when a description or parameters were written.
            if (!string.IsNullOrEmpty(ReportDescription) || this.ReportParamaters.Count > 0)
            {
                // A one-space paragraph ends the inline chunks and leaves a blank line before the
                // graph or table.
                PDFDocument.Add(
                    new Paragraph(
                      " "
                    )
                );
            }

            if (ReportGraph != null)
            {
                // ScalePercent(60f) scales the image to 60% of its natural size, so a
                // 500-point-wide graph prints 300 points wide.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(this.ReportGraph);
            }                      

            // The table is written last, below any description, parameters and graph.
            this.GenerateReportData(data);

            // Close writes out the final page, raising OnEndPage for it, and finishes the PDF in
            // the stream.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // The writer leaves the position at the end, so rewinding lets a caller read the
                // PDF from its first byte.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Builds the ticket table. The 10 widths match the 10 header cells and the 10 cells per
        /// row.
        /// </summary>
        private void GenerateReportData(List<JobItem> data)
        {
            try
            {
               
                // Widths are relative and sum to 135, so the first column gets 15/135, about 11%,
                // of the table width, which in turn is 98% of the space between the margins.
                PdfPTable DeAssignedTicketsHeaderTable = CreateTable(new float[] { 15,10,10,10,20,10,10,10,30,10 }, 4.0f, 0.4f, "black");
                DeAssignedTicketsHeaderTable.WidthPercentage = 98;

                // DefaultCell alignment applies to cells added afterwards, so it is switched
                // before each group: 1 centres the text and 0 aligns it left.
                DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
               
                // The ten header cells fill exactly one row, so the data cells that follow start
                // on a fresh row.
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("User", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Address Name", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("Price", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("DeAssign Reason", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                DeAssignedTicketsHeaderTable.AddCell(new Phrase("DeAssign From", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                
                // An empty list yields a table with only the header row. A null list throws here
                // and is rethrown below.
                foreach (JobItem item in data)
                {
                    Font dataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                
                    // Alignment is reset for every item because the last cell of the previous row
                    // left it set to left.
                    DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // A null LastModified prints an empty cell, which keeps the row at 10 cells.
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.LastModified.HasValue ? item.LastModified.Value.ToString() : "", dataFont ));

                    DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.LastModifiedBy, dataFont));

                    DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.OrderNo, dataFont));
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.TicketNo, dataFont));

                    DeAssignedTicketsHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                     // A null DeliveryAddressName prints an empty cell, which keeps the row at 10
                     // cells.
                     DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.DeliveryAddressName ?? "", dataFont));
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.Product, dataFont));
                     DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.UnitOfSale, dataFont));
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.Price, dataFont));
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.DeAssignReason, dataFont));
                    // The "DeAssign From" column shows the vehicle.
                    DeAssignedTicketsHeaderTable.AddCell(new Phrase(item.Vehicle, dataFont));

                }

                // The whole table is built in memory and added in one call, and iText splits it
                // across pages as needed.
                PDFDocument.Add(DeAssignedTicketsHeaderTable);

                // A blank paragraph after the table adds spacing below it.
                PDFDocument.Add(
                new Paragraph(
                  " "
                )
           );
                
       }
            catch (Exception ex)
            {
                string error = ex.Message;
                // A bare throw keeps the original stack trace. GeneratePDF does not catch it, so
                // PDFDocument.Close is never reached on failure.
                throw;
            }
        }
    }
}
