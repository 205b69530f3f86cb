/*
 * Builds a multi-section waste transfer ticket PDF on A4 into an in-memory stream, with one block
 * of tables for each job record. The constructor ties an iTextSharp Document to a PdfWriter over a
 * MemoryStream. GeneratePDF stores the title and company details, opens the document, and lets
 * GenerateReportData append each record's header, sections A to D and spacer paragraphs; it then
 * closes the document and returns the stream. Both methods share the company details held in a
 * field, so GeneratePDF must set them before rendering starts. The layout depends on PdfPTable
 * cells filling fixed-width rows in order, with nested tables for sub-grids and shared tick-box
 * tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    /// <summary>
    /// Renders the ticket layout using members inherited from PDFBase (PDFDocument,
    /// DocumentMemoryStream, CloseStream, ReportTitle, CreateTable, TransalateImageUrlToImage);
    /// each instance wraps one document and one stream.
    /// </summary>
    public class PDFSkipTicket28 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; it has to exist
        /// before the document is opened so that everything added is written into the stream.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Company details passed to GeneratePDF; GenerateReportData reads the ticket image URL and
        /// the waste carrier number from it, so it must be non-null by the time rendering runs.
        /// </summary>
        CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Parameters arrive in left, top, right, bottom order, but the Document constructor takes
        /// left, right, top, bottom, so they are passed reordered. closeWriterOpen decides whether
        /// closing the document also closes the MemoryStream that is returned.
        /// </summary>
        public PDFSkipTicket28(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance attaches the writer as a listener of the document, so every later Add on
            // PDFDocument is serialised into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            this.CloseStream = closeWriterOpen;
            // With CloseStream false, the writer leaves the MemoryStream open when the document
            // closes, so the caller can still read it. With true, the stream is closed together
            // with the document.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Opens, renders and closes in that order on the instance's single document, so it is
        /// meant to be called once per instance.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            // Must be assigned before GenerateReportData runs, because that method dereferences it
            // for the image URL and the carrier number.
            this.CompanyInfo = compInfo;
            PDFDocument.Open();
            GenerateReportData(data);
            // Closing flushes the remaining PDF content and trailer into DocumentMemoryStream; the
            // bytes form a complete PDF only after this call.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinding lets the caller read the PDF from its first byte. Without it the
                // position stays at the end after writing, and a read returns nothing.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Appends, for each job record in list order, a header band, a title row and sections A to
        /// D, with blank paragraphs between them. No page break is forced, so records follow one
        /// another and iTextSharp starts a new page whenever space runs out.
        /// </summary>
        private void GenerateReportData(List<SkipJobHelper.SkipJobDetails> data)
        {
            try
            {
                // Fetched once and reused in every record's header; a null result is handled below
                // by putting a blank cell in the logo slot.
                Image image = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                Font DefaultFont = FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, BaseColor.BLACK);

                foreach (var d in data)
                {
                    // Four-column header: spacer, logo, spacer, address block. Cells fill rows
                    // from left to right, so every header row needs exactly four cells to be
                    // complete.
                    PdfPTable headerTable = CreateTable(new float[] { 5, 25, 5, 65 }, 1.0f, 0, "black");

                    // Single-column block that stacks the address line above the contact sub-grid.
                    PdfPTable backTable = CreateTable(new float[] { 100 }, 1.0f, 0, "black");
                    // Two columns: each contact line is followed by a blank cell that completes
                    // its row.
                    PdfPTable backsubTable = CreateTable(new float[] { 50, 50 }, 1.0f, 0, "black");

                    // Six columns alternating narrow spacers with the form heading, the writing
                    // note and the ticket number; the six cells added below fill one row.
                    PdfPTable bottomTable = CreateTable(new float[] { 5, 40, 5, 50, 5, 20 }, 1.0f, 0, "black");

                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    // Keeps four cells per row in both branches; without the else branch, every
                    // later header cell would shift one column left.
                    if (image != null)
                    {
                        headerTable.AddCell(image);
                    }
                    else
                    {
                        headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    }
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));

                    // Fixed contact text, printed the same on every ticket whatever CompanyInfo
                    // holds.
                    backTable.AddCell(new Phrase("Example Holdings Limited, Sample Lane, Northtown, Exampleton EX1 2AB", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    backsubTable.AddCell(new Phrase("Tel: 0100 000 0000 ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    backsubTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    backsubTable.AddCell(new Phrase("E-mail: accounts@holdings.example", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    backsubTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    // The contact sub-grid becomes the second cell of backTable, and backTable
                    // becomes the fourth cell of the header's first row.
                    backTable.AddCell(backsubTable);
                    headerTable.AddCell(backTable);
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    // DefaultCell settings apply only to cells created by later AddCell calls, so
                    // alignment is switched to centre for this one line and reset straight after.
                    headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    headerTable.AddCell(new Phrase("RECYCLING & WASTE MANAGEMENT", FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));
                    headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                    // The first two of these complete the second header row (spacer, centred line,
                    // spacer, spacer); the other four form a third row of blank cells that adds
                    // vertical space.
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    bottomTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    bottomTable.AddCell(new Phrase("Duty of Care: Waste Transfer Note", FontFactory.GetFont(FontFactory.HELVETICA, 11f, Font.BOLD, BaseColor.BLACK)));
                    bottomTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    bottomTable.AddCell(new Phrase("Please write as clearly as possible", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    bottomTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    // Ticket number is printed as it is on the record; string concatenation turns
                    // a null into the bare label.
                    bottomTable.AddCell(new Phrase("Ticket No: " + d.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 12f, Font.BOLD, BaseColor.BLACK)));

                    PDFDocument.Add(headerTable);
                    PDFDocument.Add(bottomTable);

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));
                    // Tick-box tables shared by sections B, C and D. XTable gets one blank cell
                    // below and stands for an unmarked box; XsubTable holds a printed X for a
                    // marked one. The same instance is added wherever that state is needed.
                    PdfPTable XTable = CreateTable(new float[] { 100 }, 2, .5f, "black");
                    PdfPTable XsubTable = CreateTable(new float[] { 100 }, 2, .5f, "black");
                    XsubTable.AddCell(new Phrase("X", FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.NORMAL, BaseColor.BLACK)));

                    // Section A: a one-column outer table holding a grey title cell and a
                    // two-column grid of questions and answer space.
                    PdfPTable SectionATable = CreateTable(new float[] { 100 }, 3, .5f, "black");
                    PdfPTable SectionAsubTable = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionAsubTable2 = CreateTable(new float[] { 100 }, 2, 0, "black");

                    // A single relative width gives one column spanning its cell, holding two
                    // dotted lines where the container answer is written by hand.
                    PdfPTable SectionAsubTable3 = CreateTable(new float[] { 10 }, 2, 0f, "black");

                    // Product code and name joined with a hyphen, e.g. code "P1" and name "Skip"
                    // print as "P1 - Skip"; a blank cell adds a second row under it.
                    SectionAsubTable2.AddCell(new Phrase(d.ProductCode + " - " + d.Product, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable2.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    // StringRepeat builds the dotted lines used as handwriting space; the count
                    // sets the length of each line.
                    SectionAsubTable3.AddCell(new Phrase(StringRepeat(".", 98), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable3.AddCell(new Phrase(StringRepeat(".", 98), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));

                    // Grey applies only to the title cell added next; the colour is set back to
                    // white right after so that later cells are not shaded.
                    SectionATable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    SectionATable.AddCell(new Phrase("SECTION A - Description of the waste", FontFactory.GetFont(FontFactory.HELVETICA, 12f, Font.BOLD, BaseColor.BLACK)));
                    SectionATable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // Padding is zeroed before nested tables are added so they sit flush inside
                    // their outer cell.
                    SectionATable.DefaultCell.Padding = 0;

                    // Cells pair up row by row across two columns: A1 with A2, the dotted
                    // container lines with the product block, the EWC code with A3, then two
                    // dotted quantity lines.
                    SectionAsubTable.AddCell(new Phrase("A1 " + d.WasteTypeDescription, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable.AddCell(new Phrase("A2 How is the waste contained?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable.AddCell(SectionAsubTable3);
                    SectionAsubTable.AddCell(SectionAsubTable2);
                    SectionAsubTable.AddCell(new Phrase("EWC Code: " + d.WasteTypeEWCCode, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable.AddCell(new Phrase("A3 How much waste? For example, number of sacks, weight", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionAsubTable.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));

                    SectionATable.AddCell(SectionAsubTable);
                    PDFDocument.Add(SectionATable);
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));

                    // Section B follows the pattern of A with more sub-grids: headings, a
                    // three-column address and tick-box grid, a postcode and SIC row nested in it,
                    // registration fields, and a four-column signature block.
                    PdfPTable SectionBTable = CreateTable(new float[] { 100 }, 3, .5f, "black");
                    PdfPTable SectionBsubTable = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionBsubTable2 = CreateTable(new float[] { 50, 47, 3 }, 3, .5f, "black");
                    PdfPTable SectionBsubTable3 = CreateTable(new float[] { 25, 25, 30, 20 }, 3, .5f, "black");
                    PdfPTable SectionBsubTable4 = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionBsubTable5 = CreateTable(new float[] { 25, 25, 25, 25 }, 3, .5f, "black");
                    SectionBTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    SectionBTable.AddCell(new Phrase("SECTION B - Current holder of the waste - Transferor", FontFactory.GetFont(FontFactory.HELVETICA, 12f, Font.BOLD, BaseColor.BLACK)));
                    SectionBTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // Added before padding is zeroed, so this declaration keeps the table's normal
                    // cell padding while the nested grids added later sit flush.
                    SectionBTable.AddCell(new Phrase("By signing I confirm that I have fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the waste (England and Wales Regulations) 2011", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBTable.DefaultCell.Padding = 0;
                    SectionBsubTable.AddCell(new Phrase("B1 Full Name", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable.AddCell(new Phrase("B3 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    // This single cell makes XTable a visible blank box; XTable is first placed in
                    // a cell only after this point.
                    XTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));

                    // Three columns per row: address text, question, tick box. The producer box
                    // always gets the marked X. Address fields longer than 55 characters are cut
                    // to their first 54, so a 60-character name prints 54; 55 or fewer print
                    // whole. Because .Length is read, these fields must not be null.
                    SectionBsubTable2.AddCell(new Phrase(d.DeliveryAddressName.Length > 55 ? d.DeliveryAddressName.Substring(0, 54) : d.DeliveryAddressName, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(new Phrase("The producer of the waste?:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(XsubTable);
                    SectionBsubTable2.AddCell(new Phrase("Company Name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(new Phrase("The importer of the waste?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(XTable);

                    SectionBsubTable2.AddCell(new Phrase(d.DeliveryAddressLine1.Length > 55 ? d.DeliveryAddressLine1.Substring(0, 54) : d.DeliveryAddressLine1, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(XTable);
                    SectionBsubTable2.AddCell(new Phrase(d.DeliveryAddressLine2.Length > 55 ? d.DeliveryAddressLine2.Substring(0, 54) : d.DeliveryAddressLine2, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(XTable);

                    SectionBsubTable2.AddCell(new Phrase(d.DeliveryAddressLine3.Length > 55 ? d.DeliveryAddressLine3.Substring(0, 54) : d.DeliveryAddressLine3, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(XTable);
                    // Postcode and SIC code label/value pairs form one four-cell row, which is
                    // nested in the address column of the grid's last row.
                    SectionBsubTable3.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable3.AddCell(new Phrase(d.DeliveryAddressPostcode, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable3.AddCell(new Phrase("SIC Code (2007)", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable3.AddCell(new Phrase(d.SICCode, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // Padding is zeroed only for the nested postcode row and set back to 3 right
                    // after, so the question text that follows keeps its spacing.
                    SectionBsubTable2.DefaultCell.Padding = 0;
                    SectionBsubTable2.AddCell(SectionBsubTable3);
                    SectionBsubTable2.DefaultCell.Padding = 3;
                    SectionBsubTable2.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable2.AddCell(XTable);

                    // Two labels above two dotted lines left blank for handwriting.
                    SectionBsubTable4.AddCell(new Phrase("B2 Name of your unitary authority or council", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable4.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable4.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable4.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));

                    // Four columns laid out as label, value, label, value over two rows; the date
                    // comes from the record, while the signature and name stay as dotted lines.
                    SectionBsubTable5.AddCell(new Phrase("Transferor's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable5.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable5.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable5.AddCell(new Phrase(d.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable5.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable5.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionBsubTable5.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // A tighter limit applies here: names longer than 31 characters print their
                    // first 30 (a 40-character name becomes 30), at 7pt to fit the quarter-width
                    // column.
                    SectionBsubTable5.AddCell(new Phrase(d.DeliveryAddressName.Length > 31 ? d.DeliveryAddressName.Substring(0, 30) : d.DeliveryAddressName, FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));

                    // The order of these AddCall calls sets the printed order: headings, address
                    // grid, registration fields, signatures.
                    SectionBTable.AddCell(SectionBsubTable);
                    SectionBTable.AddCell(SectionBsubTable2);
                    SectionBTable.AddCell(SectionBsubTable4);
                    SectionBTable.AddCell(SectionBsubTable5);

                    // Each section is added whole, followed by a blank paragraph that separates it
                    // from the next.
                    PDFDocument.Add(SectionBTable);
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));

                    // Section C uses the same grid shapes as B, filled from the record's
                    // ...FromVehSch supplier fields and from the company's carrier number.
                    PdfPTable SectionCTable = CreateTable(new float[] { 100 }, 3, .5f, "black");
                    PdfPTable SectionCsubTable = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionCsubTable2 = CreateTable(new float[] { 50, 47, 3 }, 3, .5f, "black");
                    PdfPTable SectionCsubTable3 = CreateTable(new float[] { 25, 25, 30, 20 }, 3, .5f, "black");
                    PdfPTable SectionCsubTable4 = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionCsubTable5 = CreateTable(new float[] { 25, 25, 25, 25 }, 3, .5f, "black");
                    SectionCTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    SectionCTable.AddCell(new Phrase("SECTION C - Person collecting the waste - Transferee", FontFactory.GetFont(FontFactory.HELVETICA, 12f, Font.BOLD, BaseColor.BLACK)));
                    SectionCTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    SectionCTable.DefaultCell.Padding = 0;
                    SectionCsubTable.AddCell(new Phrase("C1 " + d.SupplierNameFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable.AddCell(new Phrase("C2 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    // Unlike section B, the first address cell here is a dotted line for
                    // handwriting, and the supplier address starts on the following rows.
                    SectionCsubTable2.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(XTable);
                    SectionCsubTable2.AddCell(new Phrase("Company name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(XTable);

                    SectionCsubTable2.AddCell(new Phrase(d.SupplierAddressLn1FromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(XTable);
                    SectionCsubTable2.AddCell(new Phrase(d.SupplierAddressLn2FromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable2.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    // The carrier box is marked only when the record has a non-empty licence
                    // string; both null and empty leave the blank box.
                    if (!string.IsNullOrEmpty(d.SupplierWasteCarrierLicenceFromVehSch))
                    {
                        SectionCsubTable2.AddCell(XsubTable);
                    }
                    else
                    {
                        SectionCsubTable2.AddCell(XTable);
                    }

                    SectionCsubTable3.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable3.AddCell(new Phrase(d.SupplierPostcodeFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // Two blank cells complete the four-column row, because this section has no
                    // SIC code.
                    SectionCsubTable3.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable3.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // A literal run of dots used instead of StringRepeat; changing its length
                    // changes the width of the line.
                    SectionCsubTable4.AddCell(new Phrase("...................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable4.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable4.DefaultCell.Padding = 0;
                    SectionCsubTable4.AddCell(SectionCsubTable3);
                    SectionCsubTable4.DefaultCell.Padding = 3;
                    // The carrier number comes from the company details passed to GeneratePDF, so
                    // it is the same on every ticket in one run.
                    SectionCsubTable4.AddCell(new Phrase(CompanyInfo.WasteCarrierNo, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    SectionCsubTable5.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable5.AddCell(new Phrase("................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable5.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable5.AddCell(new Phrase(d.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable5.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable5.AddCell(new Phrase(d.SupplierContactFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionCsubTable5.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // The supplier name is printed without the length limit used in section B, so
                    // a long name wraps inside its cell.
                    SectionCsubTable5.AddCell(new Phrase(d.SupplierNameFromVehSch , FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    SectionCTable.AddCell(SectionCsubTable);
                    SectionCTable.AddCell(SectionCsubTable2);
                    SectionCTable.AddCell(SectionCsubTable4);
                    SectionCTable.AddCell(SectionCsubTable5);

                    PDFDocument.Add(SectionCTable);
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));

                    // Section D repeats the layout of C, filled from the record's TipOutlet
                    // fields.
                    PdfPTable SectionDTable = CreateTable(new float[] { 100 }, 3, .5f, "black");
                    PdfPTable SectionDsubTable = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionDsubTable2 = CreateTable(new float[] { 50, 47, 3 }, 3, .5f, "black");
                    PdfPTable SectionDsubTable3 = CreateTable(new float[] { 25, 25, 30, 20 }, 3, .5f, "black");
                    PdfPTable SectionDsubTable4 = CreateTable(new float[] { 50, 50 }, 3, .5f, "black");
                    PdfPTable SectionDsubTable5 = CreateTable(new float[] { 25, 25, 25, 25 }, 3, .5f, "black");
                    SectionDTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    SectionDTable.AddCell(new Phrase("SECTION D - The Transfer", FontFactory.GetFont(FontFactory.HELVETICA, 12f, Font.BOLD, BaseColor.BLACK)));
                    SectionDTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    SectionDTable.DefaultCell.Padding = 0;
                    SectionDsubTable.AddCell(new Phrase("D1 Address of transfer or collection point", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable.AddCell(new Phrase("D2 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    SectionDsubTable2.AddCell(new Phrase(d.TipOutletName, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(XTable);
                    SectionDsubTable2.AddCell(new Phrase("Company name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // The permit box is marked only when TipOutletWasteCode is non-empty, and the
                    // same value is printed as the registration number further down, so the mark
                    // and the number appear together.
                    if (!string.IsNullOrEmpty(d.TipOutletWasteCode))
                    {
                        SectionDsubTable2.AddCell(XsubTable);
                    }
                    else
                    {
                        SectionDsubTable2.AddCell(XTable);
                    }
                    SectionDsubTable2.AddCell(new Phrase(d.TipOutletAddress1, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(XTable);
                    SectionDsubTable2.AddCell(new Phrase(d.TipOutletAddress2, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable2.AddCell(XTable);

                    SectionDsubTable3.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable3.AddCell(new Phrase(d.TipOutletPostcode, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable3.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable3.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable4.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable4.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable4.DefaultCell.Padding = 0;
                    SectionDsubTable4.AddCell(SectionDsubTable3);
                    SectionDsubTable4.DefaultCell.Padding = 3;
                    // An empty code leaves this cell blank, matching the unmarked permit box
                    // above.
                    SectionDsubTable4.AddCell(new Phrase(d.TipOutletWasteCode, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));

                    SectionDsubTable5.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable5.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable5.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable5.AddCell(new Phrase(d.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable5.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable5.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, BaseColor.BLACK)));
                    SectionDsubTable5.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // Tip outlet name at 7pt, with no truncation.
                    SectionDsubTable5.AddCell(new Phrase(d.TipOutletName, FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.BOLD, BaseColor.BLACK)));

                    SectionDTable.AddCell(SectionDsubTable);
                    SectionDTable.AddCell(SectionDsubTable2);
                    SectionDTable.AddCell(SectionDsubTable4);
                    SectionDTable.AddCell(SectionDsubTable5);

                    PDFDocument.Add(SectionDTable);
                    // A larger 12pt spacer ends each record's block before the next record's
                    // header.
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 12f, Font.BOLD, BaseColor.BLACK)));
                }
            }
            catch (Exception ex)
            {
                string ce = ex.Message;
                // A bare throw rethrows the original exception with its stack trace intact; when
                // that happens, the Close call in GeneratePDF is not reached.
                throw;
            }
        }

        /// <summary>
        /// Repeats value count times using StringBuilder.Insert, e.g. (".", 3) gives "..."; a count
        /// of 0 gives an empty string, and a negative count throws ArgumentOutOfRangeException. It
        /// is static, so it uses no instance state.
        /// </summary>
        public static string StringRepeat(string value, int count)
        {
            return new System.Text.StringBuilder().Insert(0, value, count).ToString();
        }
    }
}
