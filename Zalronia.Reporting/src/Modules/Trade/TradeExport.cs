/*
 * Builds contract documents as an A4 PDF in a memory stream, one section per PDFContractItem, with
 * a page break between contracts. GeneratePDF stores the list in _contract, opens the document,
 * lets GenerateReportData write every contract and then closes it. GenerateReportData reads the
 * list only from that field. Each section has a two-column top block held in fields that
 * GenerateMainTable recreates, then a product table and a day table for each contract line, then
 * two signature blocks. Page events add only the PDFBase footer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Modules.Trade;

namespace Zalronia.Reporting.Modules.Trade
{
    public class RoundData
    {
        public DateTime? Date { get; set; }
        public string Description { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverName { get; set; }
        public string Driver1Name { get; set; }
        public string Driver2Name { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public List<RoundDataLeg> RoundDataLegs { get; set; }
        public List<RoundDataNote> RoundDataNotes { get; set; }
    }

    public class RoundDataLeg
    {
        public int? Order { get; set; }
        public string LegDescription { get; set; }
        public string Notes { get; set; }
        public List<CollectionData> Collections { get; set; }
    }

    public class RoundDataNote
    {
        public string Note { get; set; }
    }

    public class CollectionData
    {
        public bool Assisted { get; set; }
        public bool Highlight { get; set; }
        public int? AddressId { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string Notes { get; set; }
    }

    public class PDFContractHelper0 : PDFBase
    {
        /// <summary>
        /// dtMain and its two cells are fields, so GenerateMainTable can create them and
        /// GenerateReportData can fill them. They are replaced for every contract.
        /// </summary>
        PdfPTable dtMain;
        PdfPCell cellLeft;
        PdfPCell cellRight;
        PdfPTable dtMainBottom;
        PdfPCell cellLeftBottom;
        PdfPCell cellRightBottom;
        /// <summary>
        /// The list passed to GeneratePDF; GenerateReportData walks it by index.
        /// </summary>
        private List<PDFContractItem> _contract;
        /// <summary>
        /// Each instance holds its own writer for its own document and stream.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// OnStartPage does nothing, so pages get the PDFBase footer when they end but no header.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// The padding order left, top, right, bottom is remapped to the Document constructor's
        /// left, right, top, bottom. closeWriterOpen is stored in CloseStream and copied to the
        /// writer, which closes the stream on Close when it is true.
        /// </summary>
        public PDFContractHelper0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// contracts must not be null. With an empty list nothing is added before Close, and iText
        /// reports that the document has no pages. The stream is rewound to 0 only when the writer
        /// did not close it.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<PDFContractItem> contracts, CompanyInformation sender)
        {
            ReportTitle = reportTitle;
            _contract = contracts;
            PDFDocument.Open();
            GenerateReportData(sender);
            PDFDocument.Close();
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        private void GenerateReportData(CompanyInformation sender)
        {
            // An index loop rather than foreach lets the last contract be detected, so it is not
            // followed by NewPage.
            for (int i = 0; i < _contract.Count; i++)
            {
                PDFContractItem item = _contract[i];
                // The header image is fetched from sender.ImgHeaderUrl again for each contract. It
                // is wrapped in a one-column table that is then placed at the top of the right
                // cell.
                Image img = TransalateImageUrlToImage(sender.ImgHeaderUrl);
                PdfPTable imageTable = CreateTable(new[] { 100f }, 0, 0, "none");
                imageTable.AddCell(img);

                // Must run before cellLeft and cellRight are filled. It creates a new dtMain and
                // new empty cells, so the previous contract's content is not carried into this
                // one.
                GenerateMainTable();
                cellRight.AddElement(imageTable);
                cellRight.AddElement(new Phrase("\n", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase("Account", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // A space in a 2pt font makes a small vertical gap between a caption and its grey
                // box. The same device follows the top block and each day table.
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
                var lr1 = CreateTable(new[] { 100f }, 11, 1, "lightgrey");
                lr1.AddCell(new Phrase(item.Account, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellRight.AddElement(lr1);
                cellRight.AddElement(new Phrase("Address", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
                var lr2 = CreateTable(new[] { 100f }, 11, 1, "lightgrey");
                // MinimumHeight is set on DefaultCell before AddCell, so the copied address cell
                // gets it. At 72 points, one inch, the box keeps at least that height however many
                // address parts are empty.
                lr2.DefaultCell.MinimumHeight = 72;
                // The five address lines are joined with carriage returns, and the postcode
                // follows a carriage return and line feed. Empty parts still keep their place in
                // the string.
                lr2.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", item.Address.Address1, item.Address.Address2, item.Address.Address3, item.Address.Address4, item.Address.Address5, item.Address.Postcode), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellRight.AddElement(lr2);

                cellRight.AddElement(new Phrase("\n", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // Two equal columns hold nine label and value pairs, with labels in 8pt bold and
                // values in 7pt normal.
                var container = CreateTable(new[] { 50f, 50f }, 5, 1, "lightgrey");
                container.AddCell(new Phrase("Contract No: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.ContractNo, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("Customer Order Ref: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.CustomerOrderRef, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("From Date: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                // ToShortDateString formats with the current thread culture, so the date order
                // printed depends on the culture of the process building the PDF.
                container.AddCell(new Phrase(item.FromDate.ToShortDateString(), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("To Date: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.ToDate.ToShortDateString(), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("Invoice Frequency: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.InvoiceFrequency, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("Duty Of Care Charge: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.DutyOfCarecharge, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("Direct Debit Customer: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.DirectDebitCustomer, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("Contact: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.Contact, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                container.AddCell(new Phrase("Contact Telephone: ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                container.AddCell(new Phrase(item.ContactTelephone, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                cellLeft.AddElement(container);

                // These five cells fill dtMain's single row from left to right: a 10-unit margin,
                // the left block, a 20-unit gutter, the right block and a 10-unit margin. Out of
                // 1040 units, each block gets 500/1040, about 48% of the width.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");
                PDFDocument.Add(dtMain);
                PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                var textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                var textFontBold = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                // Each contract line gets its own pair of tables: a nine-column table with a
                // header row and a value row, and a six-column day table.
                foreach (var i1 in item.ContractItems)
                {
                    var container1 = CreateTable(new[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4, 0.4f, "black");
                    // SplitRows true and KeepTogether false let iText break the table across pages
                    // instead of moving it whole to the next page.
                    container1.SplitRows = true;
                    container1.KeepTogether = false;
                    container1.WidthPercentage = 98;
                    container1.SetWidths(new[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                    container1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    container1.AddCell(new Phrase("Product", textFont));
                    container1.AddCell(new Phrase("Unit", textFont));
                    container1.AddCell(new Phrase("Waste Type", textFont));
                    container1.AddCell(new Phrase("Zone", textFont));
                    container1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    container1.AddCell(new Phrase("Qty", textFont));
                    container1.AddCell(new Phrase("Frequency", textFont));
                    container1.AddCell(new Phrase("Lifts Per Freq", textFont));
                    container1.AddCell(new Phrase("Product Price", textFont));
                    container1.AddCell(new Phrase("PPU", textFont));
                    container1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    container1.AddCell(new Phrase(i1.Product, textFontBold));
                    container1.AddCell(new Phrase(i1.Unit, textFontBold));
                    container1.AddCell(new Phrase(i1.WasteType, textFontBold));
                    container1.AddCell(new Phrase(i1.Zone, textFontBold));
                    container1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    container1.AddCell(new Phrase(i1.QtyOfBins.ToString(), textFontBold));
                    container1.AddCell(new Phrase(i1.Frequency, textFontBold));
                    container1.AddCell(new Phrase(i1.LiftsPerWeek, textFontBold));
                    container1.AddCell(new Phrase(i1.ProductPrice, textFontBold));
                    container1.AddCell(new Phrase(i1.PricePerUnit, textFontBold));

                    PDFDocument.Add(container1);

                    //Day Table
                    var container2 = CreateTable(new[] { 10f, 10f, 10f, 10f, 10f, 10f }, 4, 0.4f, "black");
                    container2.SplitRows = true;
                    container2.KeepTogether = false;
                    container2.WidthPercentage = 98;
                    container2.SetWidths(new[] { 10f, 10f, 10f, 10f, 10f, 10f });
                    container2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Days is walked twice, once for names and once for counts, so each count
                    // falls in the same column as its day. With six days, the names fill the first
                    // row and the counts the second.
                    foreach (var i2 in i1.Days)
                    {
                        container2.AddCell(new Phrase(i2.Day, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    }

                    foreach (var i2 in i1.Days)
                    {
                        container2.AddCell(new Phrase(i2.Collections.ToString(), textFontBold));
                    }

                    PDFDocument.Add(container2);
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
                }
                // Two borderless three-column signature blocks follow the contract lines: one for
                // the customer, then one naming sender.Name, each with Sign, Date and User cells.
                PDFDocument.Add(new Phrase("\r\r" + "Authorised representative on behalf of the customer", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                var container3 = CreateTable(new[] { 50f, 50f, 50f }, 4, 0, "none");
                container3.SplitRows = true;
                container3.KeepTogether = false;
                container3.WidthPercentage = 98;
                container3.SetWidths(new[] { 50f, 50f, 50f });
                container3.AddCell(new Phrase("Sign:", textFontBold));
                container3.AddCell(new Phrase("Date: ", textFontBold));
                container3.AddCell(new Phrase("User:", textFontBold));
                PDFDocument.Add(container3);

                PDFDocument.Add(new Phrase("\r\r\r\r\r" + "Authorised representative on behalf of " + sender.Name, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                var container4 = CreateTable(new[] { 50f, 50f, 50f }, 4, 0, "none");
                container4.SplitRows = true;
                container4.KeepTogether = false;
                container4.WidthPercentage = 98;
                container4.SetWidths(new[] { 50f, 50f, 50f });
                container4.AddCell(new Phrase("Sign:", textFontBold));
                container4.AddCell(new Phrase("Date: ", textFontBold));
                container4.AddCell(new Phrase("User:", textFontBold));
                PDFDocument.Add(container4);

                // NewPage runs only between contracts. With three contracts it runs after the
                // first and the second, so no blank page follows the last one.
                if (i < _contract.Count - 1)
                {
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Builds the five-column outer table with zero padding and border on DefaultCell, so the
        /// spacer cells stay blank, plus two borderless, unpadded cells to hold the left and right
        /// blocks.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new[] { 10f, 500f, 20f, 500, 10f });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new[] { 10f, 500f, 20f, 500, 10f });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;
            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;
            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new[] { 10f, 500f, 20f, 500, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new[] { 10f, 500f, 20f, 500, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;
            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;
            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }
    }
}
