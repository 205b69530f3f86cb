/*
 * Builds a landscape A4 hazardous waste consignment note as a PDF in a MemoryStream. The
 * constructor binds the Document to the stream through a PdfWriter whose itsEvents hooks draw a
 * header and footer on each page. GeneratePDF then opens the document, writes the optional
 * description and parameter line, and lays out Parts A, B, D and E as labelled tables and
 * paragraphs, with empty cells beside the labels. It then closes the document and returns the
 * stream. PrintCrystalReport works separately: it passes fixed arguments to the inherited
 * CrystalGenericLongIdReport.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.Reporting.Modules.Haz.Consignment
{
    public class PDFConsignment : PDFBase
    {

        /// <summary>
        /// GeneratePDF prints each entry as "key : value" along one line, so entries must be added
        /// before that call. The property must stay non-null, because GeneratePDF reads its Count.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        /// <summary>
        /// Each instance has its own writer. itsEvents draws the header with the writer supplied
        /// by iTextSharp rather than this field.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Document expects margins as left, right, top, bottom, so the arguments are passed in
        /// that order rather than in parameter order.
        /// </summary>
        public PDFConsignment(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            // The writer is bound and PageEvent is set before GeneratePDF calls Open, so the first
            // page already raises the itsEvents hooks.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes DocumentMemoryStream. When false, the
            // stream stays usable and is rewound before it is returned.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Each instance yields one PDF: the document is closed at the end, and iTextSharp refuses
        /// further content for a closed document. ReportTitle is assigned before Open, so it is in
        /// place before any page event runs.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, int? id)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(standardFont, 8, Font.NORMAL)));

            if (ReportParamaters.Count > 0)
            {
                // Chunks added straight to the document flow along one line instead of stacking.
                // For example, {Site: A, Bin: 3} gives "Site : A     Bin : 3     ".
                foreach (KeyValuePair<string, string> kvp in ReportParamaters)
                    PDFDocument.Add(new Chunk(kvp.Key + " : " + kvp.Value + "     ", FontFactory.GetFont(standardFont, 8, Font.NORMAL)));
            }

            // The blank paragraph ends the parameter line and adds a gap. It is added only when a
            // description or a parameter was written above.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            GenerateReportData();

            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the rewind happens only when
            // the stream was left open.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the form body top to bottom into the document that GeneratePDF has opened, so it
        /// must run after Open and before Close. Empty phrases hold grid positions, so each label
        /// stays in a fixed column.
        /// </summary>
        private void GenerateReportData()
        {
            try
            {
                PDFDocument.Add(new Paragraph(" "));

                // The single width entry gives one column, and SetWidths of {100} makes it span
                // the whole table.
                PdfPTable Table = CreateTable(new float[] { 100 }, 4, 0, "none");
                Table.WidthPercentage = 98;
                Table.SetWidths(new float[] { 100 });
                Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // An explicit PdfPCell keeps its own centring and zero border. The left alignment
                // set on DefaultCell applies only to cells added as phrases.
                PdfPCell HeaderCell = new PdfPCell(new Phrase("Hazardous Waste Consignment Note", FontFactory.GetFont(standardFont, 12, Font.BOLD)));
                HeaderCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                HeaderCell.HorizontalAlignment = Element.ALIGN_CENTER;
                HeaderCell.BorderWidth = 0;
                Table.AddCell(HeaderCell);

                PDFDocument.Add(Table);

                // Four equal relative widths, 20 out of 80, give each column a quarter. The eight
                // cells fill exactly two rows: Part A, Notification Details, Consignment Note
                // Number and a blank, then two blanks, Date and a blank.
                PdfPTable DetailsTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                DetailsTable.SetWidths(new float[] { 20, 20, 20, 20 });
                DetailsTable.AddCell(new Phrase("Part A ", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("Notification Details ", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("Consignment Note Number ", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("Date", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                PDFDocument.Add(DetailsTable);

                // Paragraphs built without a font use iTextSharp's default font, not standardFont.
                PDFDocument.Add(new Paragraph("Customer Details"));
                PDFDocument.Add(new Paragraph("Premises Code"));
                PDFDocument.Add(new Paragraph("Consignee Details"));

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Eight cells make two rows of four: bold labels with two blanks, then the process
                // and SIC labels, each followed by an empty value cell.
                PdfPTable DetailsTable2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                DetailsTable2.SetWidths(new float[] { 20, 20, 20, 20 });
                DetailsTable2.AddCell(new Phrase("Part B", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable2.AddCell(new Phrase("Description of the waste", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable2.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable2.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable2.AddCell(new Phrase("Process Giving Rise to the Waste", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable2.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable2.AddCell(new Phrase("SIC* for the process", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable2.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                PDFDocument.Add(DetailsTable2);

                // No SetWidths call follows, so column widths come only from CreateTable. The
                // seven cells go against six width entries: the first six form the heading row and
                // the seventh opens a second row.
                PdfPTable DetailsTable3 = CreateTable(new float[] { 10, 10, 40, 10, 10, 10 }, 4, 0, "none");
                DetailsTable3.AddCell(new Phrase("EWC Code", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable3.AddCell(new Phrase("Quantity", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable3.AddCell(new Phrase("The chemical / biological components of the waste and their concerntrations", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable3.AddCell(new Phrase("Physical Form", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable3.AddCell(new Phrase("Hazard Property Codes", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable3.AddCell(new Phrase("EHS", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable3.AddCell(new Phrase("Container Type<br>No & Size", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                // CompleteRow pads the partial second row with default cells, because iTextSharp
                // does not render an incomplete row.
                DetailsTable3.CompleteRow();
                PDFDocument.Add(DetailsTable3);

                PDFDocument.Add(new Paragraph(" "));

                // Twelve cells make three rows of four. Row one is Waste Description and three
                // blanks. Row two is Packing Group, UN Number, Shipping Name and a blank. Row
                // three is UN Class, a blank, Special handling requirements and a blank.
                PdfPTable DetailsTable4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                DetailsTable4.AddCell(new Phrase("Waste Description", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("Packing Group", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("UN Number", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("Shipping Name", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("UN Class", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("Special handling requirements", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable4.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                PDFDocument.Add(DetailsTable4);
                PDFDocument.Add(new Paragraph(" "));

                // The forced break puts Part D at the top of the next page. iTextSharp ends the
                // current page and starts another, so the footer and header are drawn around the
                // break.
                PDFDocument.NewPage();

                // Four cells give one row: the Part D label, its title and two blanks.
                PdfPTable DetailsTable5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                DetailsTable5.AddCell(new Phrase("Part D", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable5.AddCell(new Phrase("Consignor's Certificate", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable5.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable5.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                PDFDocument.Add(DetailsTable5);

                // Environment.NewLine inside the text breaks the line within this single
                // paragraph.
                PDFDocument.Add(new Paragraph("I certify that the information in A, B and C above are correct, that I the carrier is registered or exempt and was advised of the appropriate precautionary messures.All of the waste is packaged and labelled correctly and the carrier has been advised of any special handling requirements." + Environment.NewLine + "I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (Enqland and Wales) Regulations 2011.", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                PDFDocument.Add(new Paragraph("Name", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));

                PDFDocument.Add(new Paragraph("On behalf of (Customer Details)", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                // Three cells for three widths of 33 give one row of signature, date and time
                // blanks.
                PdfPTable DetailsTable6 = CreateTable(new float[] { 33, 33, 33 }, 4, 0, "none");
                DetailsTable6.AddCell(new Phrase("Signature __________________________________", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable6.AddCell(new Phrase("Date __________________________________", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable6.AddCell(new Phrase("at ___________________ Hours.", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                PDFDocument.Add(DetailsTable6);

                // Eight cells make two rows: the Part E label, its title and two blanks, then four
                // column headings, each split over two lines by the embedded NewLine.
                PdfPTable DetailsTable7 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                DetailsTable7.AddCell(new Phrase("Part E", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("Consignee's Details", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("Individual EWC Codes(s)" + Environment.NewLine + "received", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("Quantity of each EWC Code" + Environment.NewLine + "received (Kg)", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("EWC Code Accepted/" + Environment.NewLine + "Rejected" , FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                DetailsTable7.AddCell(new Phrase("Waste Management" + Environment.NewLine + "operation (R or D code)", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                PDFDocument.Add(DetailsTable7);

                // Repeats the name, on-behalf-of and signature block used under Part D, this time
                // for Part E.
                PDFDocument.Add(new Paragraph("Name", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));

                PDFDocument.Add(new Paragraph("On behalf of (Customer Details)", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                PdfPTable DetailsTable8 = CreateTable(new float[] { 33, 33, 33 }, 4, 0, "none");
                DetailsTable8.AddCell(new Phrase("Signature __________________________________", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable8.AddCell(new Phrase("Date __________________________________", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                DetailsTable8.AddCell(new Phrase("at ___________________ Hours.", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));
                PDFDocument.Add(DetailsTable8);
                PDFDocument.Add(new Paragraph("Where the consignment forms part of te multiple collection, as identified in Part C. I certify that the total number of consignments" + Environment.NewLine +"forming the collection are:", FontFactory.GetFont(standardFont, 10, Font.NORMAL)));

                PDFDocument.Add(new Paragraph(" "));

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes an empty id list, a new CrystalReportParams, StoreType.Scheduler, a template file
        /// joined by Path.Combine from a fixed folder, FormatType.Print and ReportType.Consignment,
        /// along with dc, to the inherited CrystalGenericLongIdReport. It returns whatever stream
        /// that call returns.
        /// </summary>
        public MemoryStream PrintCrystalReport(string reportTitle, int? id, ZalroniaDataContext dc)
        {
            return CrystalGenericLongIdReport(new List<long>(), new CrystalReportParams(), StoreType.Scheduler, null, null, null, Path.Combine("C:\\Development\\Welrobex\\Zalronia\\trunk\\DALMERO\\Zalronia5\\ZalroniaWebsite\\Reporting\\Haz", "ConsignmentNoteTest.rpt"), false, FormatType.Print, null, ReportType.Consignment, dc);
        }

        /// <summary>
        /// Page hooks. OnStartPage draws the header and OnEndPage draws the footer, both with the
        /// writer supplied by iTextSharp.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// iTextSharp calls this as each page begins, including the first page after Open and
            /// the page started by NewPage.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            /// <summary>
            /// iTextSharp calls this as each page is finished, including the last page when
            /// GeneratePDF closes the document.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

    }
}
