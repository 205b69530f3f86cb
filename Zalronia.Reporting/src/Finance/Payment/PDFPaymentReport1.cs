/*
 * Renders a landscape A4 payment listing into a MemoryStream with iTextSharp. GeneratePDF first
 * adds an optional description, the report parameters as one run of text and an optional graph.
 * GenerateReportData then writes a bordered table with one row per payment, sorted by Type. It
 * follows that with a summary table giving each Type's payment count and currency total. Passing
 * multiCompany adds a leading company-code column, and page events on the writer draw a header and
 * footer on each page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

using FenbeNia.Finance.Payment;

namespace Zalronia.Reporting.Finance.Payment
{
    public class PDFPaymentReport1 : PDFBase
    {
        /// <summary>
        /// This field holds the writer for this instance.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        
        public PDFPaymentReport1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotate swaps the A4 width and height for landscape. The margins are passed left,
            // right, top, bottom, so they are reordered from the constructor's parameter order.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // True makes Close also close the MemoryStream; false leaves it open so GeneratePDF
            // can rewind it.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(
            string reportTitle,
            List<PaymentHelper.PaymentOut> data,
            Dictionary<string, string> reportParamaters,
            bool multiCompany)
        {
            // ReportTitle is set through the PDFBase type, so it is static and shared across
            // report instances.
            PDFBase.ReportTitle = reportTitle;
            // Must not be null: the Count check below would throw after the document has already
            // been opened.
            this.ReportParamaters = reportParamaters;

            this.PDFDocument.Open();

            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                this.PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }
            if (this.ReportParamaters.Count > 0)
            {
                // Each pair is added as a Chunk, not a Paragraph, so all parameters run together
                // on one line in the dictionary's enumeration order, e.g. "From : a     To : b
                // ".
                foreach (KeyValuePair<string, string> param in this.ReportParamaters)
                {
                    this.PDFDocument.Add(new Chunk(param.Key + " : " + param.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // This blank paragraph ends the parameter line and leaves a gap. It is added only when
            // something was written above.
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || this.ReportParamaters.Count > 0)
            {
                this.PDFDocument.Add(new Paragraph(" "));
            }

            // ScalePercent changes the ReportGraph object itself, so it stays at 60% after this
            // call.
            if (this.ReportGraph != null)
            {
                this.ReportGraph.ScalePercent(60f);
                this.PDFDocument.Add(this.ReportGraph);
            }
            
            this.GenerateReportData(data, multiCompany);
        
            this.PDFDocument.Close();

            // Position can be reset only on an open MemoryStream; a closed one throws
            // ObjectDisposedException.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Renders the listing and summary. An exception stops rendering where it occurs and is
        /// rethrown.
        /// </summary>
        private void GenerateReportData(List<PaymentHelper.PaymentOut> data, bool multiCompany)
        {
            try
            {
                this.PDFDocument.Add(new Paragraph(" "));

                // Thirteen columns, one per header cell below; the Created and Received columns
                // get double width.
                PdfPTable PDFTable = CreateTable(new[] {
				    10f,
				    20f,
				    20f,
				    10f,
				    10f,
                    10f,
                    10f,
                    10f,
                    10f,
                    10f,
                    10f,
                    10f,
                    10f
			    }, 4, 0.4f, "black");
                PDFTable.WidthPercentage = 98;
                PDFTable.SetWidths(new[] { 10f, 20f, 20f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                PDFTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                // In multi-company mode the table is replaced by a fourteen-column one whose
                // narrow first column holds the company code, and the first table is dropped. Its
                // "C." header is added here so the header row matches each data row.
                if (multiCompany)
                {
                    PDFTable = CreateTable(new[] {
				        5f,
				        10f,
				        20f,
				        20f,
				        10f,
				        10f,
                        10f,
                        10f,
                        10f,
                        10f,
                        10f,
                        10f,
                        10f,
                        10f
			        }, 4, 0.4f, "black");
                    PDFTable.SetWidths(new[] { 5f, 10f, 20f, 20f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                    PDFTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    PDFTable.AddCell(new Phrase("C.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                }

                // Header cells and each data row must total the column count exactly. iTextSharp
                // fills cells left to right and wraps after the last column, so a missing or extra
                // cell shifts every following row.
                PDFTable.AddCell(new Phrase("Succeeded", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Created", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Received", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("TicketNo", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("InvoiceNo", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                // Alignment applies only to cells added afterwards: the first five headers are
                // centred and the rest are left-aligned.
                PDFTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                PDFTable.AddCell(new Phrase("Account", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Value", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("AuthNo", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Name", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Reference", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable.AddCell(new Phrase("Bounced", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                
                Font itemData = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                
                // OrderBy is stable, so payments of the same Type keep their input order. With an
                // empty list only the header row is written.
                foreach (PaymentHelper.PaymentOut r in data.OrderBy(a => a.Type))
                {
                    // The previous row ended on left alignment, so centring has to be set again at
                    // the start of each row.
                    PDFTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                    if (multiCompany)
                    {
                        PDFTable.AddCell(new Phrase(r.CompanyCode, itemData));
                    }
                    
                    PDFTable.AddCell(new Phrase(r.Succedded ? "Yes" : "No", itemData));
                    // A missing Created or Received value shows as an empty cell; a present one
                    // uses its default ToString text.
                    PDFTable.AddCell(new Phrase(r.Created.HasValue ? r.Created.Value.ToString() : "", itemData));
                    PDFTable.AddCell(new Phrase(r.Received.HasValue ? r.Received.Value.ToString() : "", itemData));
                    PDFTable.AddCell(new Phrase(r.TicketNo, itemData));
                    PDFTable.AddCell(new Phrase(r.InvoiceNo, itemData));
                    PDFTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;

                    PDFTable.AddCell(new Phrase(r.Account, itemData));
                    PDFTable.AddCell(new Phrase(r.Address, itemData));
                    PDFTable.AddCell(new Phrase(r.Type, itemData));
                    PDFTable.AddCell(new Phrase(r.Value, itemData));
                    PDFTable.AddCell(new Phrase(r.AuthNo, itemData));
                    PDFTable.AddCell(new Phrase(r.Name, itemData));
                    PDFTable.AddCell(new Phrase(r.Reference, itemData));
                    PDFTable.AddCell(new Phrase(r.Bounced ? "Yes" : "No", itemData));
                }

                this.PDFDocument.Add(PDFTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // Gives one summary row per distinct Type. String == is ordinal and
                // case-sensitive, so "Card" and "card" get separate rows.
                IEnumerable<string> ps = data.Select(a => a.Type).Distinct();

                PdfPTable PDFTable2 = CreateTable(new[] {
				    30f,
				    50f,
                    50f
			    }, 4, 0.4f, "black");
                PDFTable2.WidthPercentage = 40;
                PDFTable2.SetWidths(new[] { 30f, 50f, 50f });
                PDFTable2.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;

                PDFTable2.AddCell(new Phrase("Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable2.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                PDFTable2.AddCell(new Phrase("Payments", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFTable2.AddCell(new Phrase("Total", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                foreach(var type in ps)
                {
                    PDFTable2.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    PDFTable2.AddCell(new Phrase(type, itemData));
                    PDFTable2.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    // Each Type scans the whole list twice, once to count and once to sum
                    // ValueRaw. Card payments of 10 and 5.50 plus one Cash payment of 20 give Card
                    // 2 with 15.50, and Cash 1 with 20.00, in the current culture's currency
                    // format.
                    PDFTable2.AddCell(new Phrase(data.Where(a => a.Type == type).Count().ToString(), itemData));
                    PDFTable2.AddCell(new Phrase(string.Format("{0:C}", data.Where(a => a.Type == type).Select(a => a.ValueRaw).Sum()), itemData));
                }

                this.PDFDocument.Add(PDFTable2);
                this.PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception e)
            {
                string msg = e.Message;
                // throw; rethrows with the original stack trace. GeneratePDF's Close is skipped,
                // so the document stays open.
                throw;
            }
        }

        /// <summary>
        /// Holds no state and calls RenderHeader and RenderFooter without an instance, so those
        /// members are static and see no fields of the report object.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header uses the writer argument for the page being rendered.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Fires as each page finishes, so every page, the last included, gets the footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
