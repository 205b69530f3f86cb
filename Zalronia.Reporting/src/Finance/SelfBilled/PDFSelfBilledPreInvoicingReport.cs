/*
 * Produces a landscape A4 PDF in a MemoryStream that lists pre-invoicing transactions grouped by
 * account. The constructor binds the Document, the PdfWriter and the page-event handler.
 * GeneratePDF stores the run options in fields, opens the document, writes an optional description
 * and hands the paged data to GenerateReportData before closing. The run type stored in
 * GeneratePDF switches the code column and the price headings between haulage and spreader
 * wording, so it must be set before GenerateReportData runs.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using Zalronia.Core;

namespace Zalronia.Reporting.Finance.SelfBilled
{
    public class PDFSelfBilledPreInvoicingReport : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private bool BreakOnHaulier = false;
        /// <summary>
        /// These fonts are created once per instance and shared by every table: 8pt for headings
        /// and the summary, 7pt for transaction rows.
        /// </summary>
        private Font HeaderFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL);
        private Font HeaderFontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD);
        private Font NormalFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        private BaseColor textColor = BaseColor.BLACK;
        private PdfWriter pdfWrite;
        private SelfbillRunType SBTrackerType = SelfbillRunType.Haulage;

        /// <summary>
        /// Landscape (Rotate) gives the 14-column table room. Margins arrive as left, top, right,
        /// bottom and are reordered into iText's left, right, top, bottom. The flag becomes the
        /// writer's CloseStream, which decides whether closing the document also closes the
        /// MemoryStream.
        /// </summary>
        public PDFSelfBilledPreInvoicingReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new PDFSelfBilledPreInvoicingReport.itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Fields are assigned before Open so that GenerateReportData reads this run's type. A
        /// non-empty ReportDescription from the base class is written first, followed by blank
        /// lines. If the stream is left open, it is rewound to position 0 before it is returned.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, SelfBilledHelper.PreInvoicingReportPaged data, Dictionary<string, string> reportParamaters, bool breakOnHaulier, SelfbillRunType sbTrackerType, ClientCode clientCode)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            BreakOnHaulier = breakOnHaulier;
            SBTrackerType = sbTrackerType;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n\n", HeaderFont));

            GenerateReportData(data, clientCode);
            PDFDocument.Close();

            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Per account it writes a one-line summary table, then a 14-column table with one heading
        /// row and one row per transaction, then a spacer paragraph.
        /// </summary>
        private void GenerateReportData(SelfBilledHelper.PreInvoicingReportPaged data, ClientCode clientCode)
        {
            try
            {
                int outCount = data.Count;
                // cc starts at 1 and is compared before it is incremented, so a page break follows
                // each account while cc is below data.Count. With a Count of 3, breaks come after
                // the first and second accounts but not the third.
                int cc = 1;
                foreach (SelfBilledHelper.AccountOut account in data.Accounts)
                {

                    PdfPTable haulier_table = CreateTable(new float[] { 100 }, 4, 0, "none");
                    // Total is concatenated with its default ToString, so unlike the per-row Net
                    // it is not currency formatted.
                    PdfPCell haulier_cell = new PdfPCell(new Phrase("Haulier: " + account.AccountName + ", No of Transactions: " + account.Count.ToString() + ", Net Total: " + account.Total, HeaderFontBold));
                    haulier_cell.Colspan = 14;
                    haulier_cell.BorderWidth = 0f;
                    haulier_cell.Padding = 10f;
                    haulier_table.AddCell(haulier_cell);
                    haulier_table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    PDFDocument.Add(haulier_table);


                    PdfPTable config_table = CreateTable(new float[14], 4, 0.4f, "black");
                    config_table.WidthPercentage = 98;
                    // These are relative widths summing to 126 across 98% of the page. The 15-unit
                    // Address column therefore takes about 11.7% of the page width.
                    config_table.SetWidths(new float[] { 8, 7, 9, 7, 9, 15, 5, 10, 15, 10, 7, 8, 8, 8 });
                    // AddCell with a Phrase copies DefaultCell's alignment at the moment of the
                    // call. So the text columns are added left-aligned, and the alignment is
                    // switched to right just before Quantity and the price columns.
                    config_table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    config_table.AddCell(new Phrase("Ticket No", HeaderFontBold));
                    config_table.AddCell(new Phrase("Date", HeaderFontBold));
                    // Haulage runs use haulier wording for the third column and the two price
                    // columns. Every other run type gets spreader code and plain PPU/Net headings.
                    if (SBTrackerType == SelfbillRunType.Haulage)
                        config_table.AddCell(new Phrase("Haulier Code", HeaderFontBold));
                    else
                        config_table.AddCell(new Phrase("Spreader Code", HeaderFontBold));
                    config_table.AddCell(new Phrase("Vehicle", HeaderFontBold));
                    config_table.AddCell(new Phrase("Address No", HeaderFontBold));
                    config_table.AddCell(new Phrase("Address", HeaderFontBold));
                    config_table.AddCell(new Phrase("Zone", HeaderFontBold));
                    config_table.AddCell(new Phrase("Zone Desc", HeaderFontBold));
                    config_table.AddCell(new Phrase("Outlet", HeaderFontBold));
                    config_table.AddCell(new Phrase("Product", HeaderFontBold));
                    config_table.AddCell(new Phrase("Unit", HeaderFontBold));
                    config_table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    config_table.AddCell(new Phrase("Quantity", HeaderFontBold));

                    if (SBTrackerType == SelfbillRunType.Haulage)
                    {
                        config_table.AddCell(new Phrase("Haul PPU", HeaderFontBold));
                        config_table.AddCell(new Phrase("Haul Net", HeaderFontBold));
                    }
                    else
                    {
                        config_table.AddCell(new Phrase("PPU", HeaderFontBold));
                        config_table.AddCell(new Phrase("Net", HeaderFontBold));
                    }                   

                    // Each transaction adds exactly 14 cells, matching the heading row, so each
                    // one fills a single table row.
                    foreach (SelfBilledHelper.TransactionOut transaction in account.Transactions)
                    {
                        
                                // The row starts left-aligned again because the heading or the
                                // previous row left the default on right.
                                config_table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                config_table.AddCell(new Phrase(transaction.Ticket, NormalFont));
                                config_table.AddCell(new Phrase(transaction.Date, NormalFont));
                                if (SBTrackerType == SelfbillRunType.Haulage)
                                    config_table.AddCell(new Phrase(transaction.HaulierCode, NormalFont));
                                else
                                    config_table.AddCell(new Phrase(transaction.SpreaderCode, NormalFont));
                                config_table.AddCell(new Phrase(transaction.VehicleReg, NormalFont));
                                config_table.AddCell(new Phrase(transaction.AddressNo, NormalFont));
                                config_table.AddCell(new Phrase(transaction.Address, NormalFont));
                                config_table.AddCell(new Phrase(transaction.Zone, NormalFont));
                                config_table.AddCell(new Phrase(transaction.ZoneDescription, NormalFont));
                                config_table.AddCell(new Phrase(transaction.Outlet, NormalFont));
                                config_table.AddCell(new Phrase(transaction.Product, NormalFont));
                                config_table.AddCell(new Phrase(transaction.UnitOfSaleDescription, NormalFont));
                                config_table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                config_table.AddCell(new Phrase(transaction.Quantity, NormalFont));
                                config_table.AddCell(new Phrase(transaction.PPU, NormalFont));
                                
                                    // Only Net is formatted as currency for the current culture;
                                    // Quantity and PPU are printed as supplied.
                                    config_table.AddCell(new Phrase(String.Format("{0:C}", transaction.Nett), NormalFont));
                            }

                    PDFDocument.Add(config_table);
                    // Adds vertical space after each account's table, before any page break.
                    PDFDocument.Add(new Paragraph(" "));
                    if (cc < outCount)
                        PDFDocument.NewPage();

                    cc++;
                }
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the same exception with its original stack trace.
                string message = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Attached in the constructor, so iText invokes it at the start and end of every page. It
        /// forwards to the static header and footer renderers in PDFBase.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// The header and the footer are both drawn from the writer passed to the event.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
