/*
 * Renders a list of job tickets into an A4 PDF held in memory, one waste transfer form per ticket.
 * The constructor creates the iTextSharp Document, the MemoryStream and the PdfWriter that binds
 * them together. GeneratePDF then stores the company information, opens the document, lets
 * GenerateReportData append each ticket's tables in list order, and closes the document. Each
 * ticket yields a header block, a ticket-number banner and four lettered sections, all built from
 * nested PdfPTable instances made by the CreateTable helper. The CloseStream flag decides whether
 * the returned stream is closed along with the writer or left open and rewound to its start.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using FenbeNia;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// One instance yields one PDF. The document, stream and writer are created once in the
    /// constructor, and GeneratePDF closes that document when it finishes.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport26_3 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        /// <summary>
        /// GeneratePDF sets this before rendering. GenerateReportData reads its ticket image URL
        /// first of all, so a null value here makes the render throw before any ticket is drawn.
        /// </summary>
        private CompanyInformation CompanyInfo = null;
        /// <summary>
        /// GetInstance attached this writer to PDFDocument, so content added to the document is
        /// written through it into DocumentMemoryStream.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// closeWriterOpen is copied into CloseStream and onto the writer. True means closing the
        /// document also closes the memory stream; false leaves the stream open for the caller.
        /// </summary>
        public PDFVehicleScheduleTicketsReport26_3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The margins arrive as left, top, right, bottom, but iTextSharp's Document takes
            // left, right, top, bottom, so they are passed in a different order. For example (36,
            // 20, 36, 10) gives left 36, right 36, top 20, bottom 10.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // The writer has to exist before the document is opened, so that it is already
            // listening when GeneratePDF calls Open.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, DocumentMemoryStream);
            this.CloseStream = closeWriterOpen;
            // With CloseStream false, the writer leaves DocumentMemoryStream open when the
            // document closes, so GeneratePDF can rewind it and hand it back readable.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the stream holding the finished PDF. data must be non-null, because
        /// GenerateReportData iterates it before Count is checked. An empty list still gives a
        /// valid one-page document.
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user, CompanyInformation compInfo)
        {
            // This must be stored before GenerateReportData runs, since the header image is looked
            // up from it.
            CompanyInfo = compInfo;
            // Open must come before any Add, because iTextSharp throws when content is added to a
            // document that is not open.
            PDFDocument.Open();
            GenerateReportData(data, user);
            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            // Closing flushes the last page through the writer into the stream. With CloseStream
            // true, the stream is closed as well.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // After writing, the position sits at the end of the data. Rewinding lets a caller
                // read or copy the PDF from its first byte. A closed stream cannot be
                // repositioned, which is why this only happens when CloseStream is false.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Builds every ticket in list order and appends each section's tables to the already open
        /// document. No explicit page break separates tickets; iTextSharp flows them onto new pages
        /// as space runs out.
        /// </summary>
        private void GenerateReportData(List<JobItem> data, string user)
        {
            try
            {
                // The image is fetched once and reused in every ticket header. If it comes back
                // null, the logo cell is replaced by a blank so the header row still has four
                // cells.
                Image img = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
                var font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                //Add ticket data to report
                foreach (var ticket in data)
                {
                    // Tables are rebuilt for each ticket because a PdfPTable is filled only by
                    // appending cells. HeaderTable's four columns fill left to right and wrap
                    // after every fourth cell, and it ends with twelve cells, three full rows.
                    // iTextSharp leaves out a trailing row that is not full, so the cell count
                    // here must stay a multiple of four.
                    PdfPTable HeaderTable = CreateTable(new float[] { 5f, 25f, 5f, 65f }, 1, 0, "black");
                    // Single-column table. The address text takes its first row and
                    // BeltezaDetailsTable is nested as its second.
                    PdfPTable BeltezaAddressTable = CreateTable(new float[] { 100f }, 1, 0, "black");
                    // Two columns holding four contact cells, so two rows: phone beside fax, then
                    // e-mail beside web.
                    PdfPTable BeltezaDetailsTable = CreateTable(new float[] { 50f, 50f }, 1, 0, "black");
                    // Six columns that take exactly the six cells added below, forming one row:
                    // blank, title, blank, instruction, blank, ticket number. The widths sum to
                    // 125.
                    PdfPTable DutyOfCareTable = CreateTable(new float[] { 5f, 40f, 5f, 50f, 5f, 20f }, 1, 0, "black");

                    #region FIRST ROW
                    // Row one of HeaderTable: a blank cell, the logo, a blank cell, then the
                    // nested address table.
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    if (img != null)
                    {
                        HeaderTable.AddCell(img);
                    }
                    else
                    {
                        HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    }

                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK))); //Spacer
                    BeltezaAddressTable.AddCell(new Phrase("Sample Recycling Ltd, 1 Example Road, Sampletown, Exampleshire AB1 2CD", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    BeltezaDetailsTable.AddCell(new Phrase("Tel: (01000) 000000", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    BeltezaDetailsTable.AddCell(new Phrase("Fax: (01000) 000001", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    BeltezaDetailsTable.AddCell(new Phrase("E-mail: info@samplerecycling.example", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    BeltezaDetailsTable.AddCell(new Phrase("Web: www.samplerecycling.example", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    BeltezaAddressTable.AddCell(BeltezaDetailsTable);
                    HeaderTable.AddCell(BeltezaAddressTable);
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK))); //Spacer
                    // DefaultCell settings apply only to cells added after a change. Alignment is
                    // therefore switched to centre for the next cell alone and reset straight
                    // after; without the reset, every later header cell would be centred. This
                    // cell is the second of row two, so it lands in the logo column under the
                    // image.
                    HeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right
                    HeaderTable.AddCell(new Phrase("RECYCLING & WASTE MANAGEMENT", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                    HeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT; //0=Left, 1=Centre, 2=Right
                    #endregion FIRST ROW
                    #region SECOND ROW

                    #region New Section

                    // The first two blanks complete row two, and the remaining four fill all of
                    // row three, leaving white space under the header.
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    HeaderTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    DutyOfCareTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    DutyOfCareTable.AddCell(new Phrase("Duty of Care: Waste Transfer Note", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    DutyOfCareTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    DutyOfCareTable.AddCell(new Phrase("Please write as clearly as possible", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    DutyOfCareTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    DutyOfCareTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    // Header and banner are added as two separate tables, one directly after the
                    // other.
                    PDFDocument.Add(HeaderTable);
                    PDFDocument.Add(DutyOfCareTable);

                    
                    #endregion

                    // A paragraph holding a single space adds a line of vertical gap between
                    // blocks. The same pattern follows Sections A, B and C.
                    Paragraph paragraph1 = new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK));
                    PDFDocument.Add(paragraph1);



                    #endregion SECOND ROW

                    #region Commercial Waste

                    // One-cell table used as an unticked box. The same instance is placed in many
                    // cells across Sections B, C and D, and its blank cell is added in Section B
                    // before its first placement.
                    PdfPTable EmptyCheckBoxTable = CreateTable(new float[] { 100f }, 2f, 0.5f, "black");
                    // Ticked counterpart holding an X. Section B always ticks the producer box
                    // with it, while Sections C and D use it only when their licence or waste code
                    // is present.
                    PdfPTable XStaticTableCommercialWaste = CreateTable(new float[] { 100f }, 2f, 0.5f, "black");
                    XStaticTableCommercialWaste.AddCell(new Phrase("X", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                    // Outer one-column frame for Section A: a grey heading row followed by the
                    // nested CombinedPaperTable.
                    PdfPTable StaticTableCommercialWaste = CreateTable(new float[] { 100f }, 3f, 0.5f, "black");
                    PdfPTable CombinedPaperTable = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable wideprimaryPaperTableLeftTop = CreateTable(new float[] { 100f }, 2f, 0f, "black");
                    PdfPTable wideprimaryPaperTableLeftBottom = CreateTable(new float[] { 10f }, 2f, 0f, "black");
                    // String concatenation turns a null Product or ProductDescription into an
                    // empty string, so missing values print as a bare dash instead of failing.
                    wideprimaryPaperTableLeftTop.AddCell(new Phrase(ticket.Product + " - " + ticket.ProductDescription, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    wideprimaryPaperTableLeftBottom.AddCell(new Phrase(ticket.WasteTypeDescription, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));


                    // The background is grey only for the heading cell. It is set back to white so
                    // later cells in this frame are not shaded.
                    StaticTableCommercialWaste.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    StaticTableCommercialWaste.AddCell(new Phrase("SECTION A - Description of the waste", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWaste.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // Zero padding lets the nested table fill the frame's cell from edge to edge.
                    StaticTableCommercialWaste.DefaultCell.Padding = 0;
                    // Cells fill two columns in pairs: the A1 and A2 labels, then waste type and
                    // product, then EWC code and the A3 label, then two dotted write-in lines.
                    // That is eight cells, four full rows.
                    CombinedPaperTable.AddCell(new Phrase("A1 Waste Description", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTable.AddCell(new Phrase("A2 How is the waste contained?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Whatever the names suggest, the Bottom table (waste type) goes into the left
                    // column under A1, and the Top table (product and description) goes into the
                    // right column under A2.
                    CombinedPaperTable.AddCell(wideprimaryPaperTableLeftBottom);
                    CombinedPaperTable.AddCell(wideprimaryPaperTableLeftTop);
                    CombinedPaperTable.AddCell(new Phrase("EWC Code: " + ticket.EwcCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTable.AddCell(new Phrase("A3 How much waste? For example, number of sacks, weight", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTable.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTable.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    // Colspan 2 makes the driver instructions span both columns as a fifth row.
                    // The setting stays on DefaultCell, so any cell later added to this table
                    // would span as well. A null Notes prints just the label.
                    CombinedPaperTable.DefaultCell.Colspan = 2;
                    CombinedPaperTable.AddCell(new Phrase("Driver Instructions:- " + ticket.Notes, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWaste.AddCell(CombinedPaperTable);
                    PDFDocument.Add(StaticTableCommercialWaste);

                    Paragraph paragraph2 = new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK));
                    PDFDocument.Add(paragraph2);



                    #endregion Commercial Waste

                    #region Commercial Waste Table 2

                    // Section B frame and its nested tables. RowOne's three columns are text,
                    // question and a narrow tick box; Row2 has two columns and Row3 has four.
                    PdfPTable StaticTableCommercialWasteA = CreateTable(new float[] { 100f }, 3f, 0.5f, "black");
                    PdfPTable CombinedPaperTableA = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable RowOne = CreateTable(new float[] { 50f, 47f, 3f }, 3f, 0.5f, "black");
                    PdfPTable OneOne = CreateTable(new float[] { 25f, 25f, 30f, 20f }, 3f, 0.5f, "black");
                    PdfPTable Row2 = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable Row3 = CreateTable(new float[] { 25f, 25f, 25f, 25f }, 3f, 0.5f, "black");


                    StaticTableCommercialWasteA.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    StaticTableCommercialWasteA.AddCell(new Phrase("SECTION B - Current holder of the waste - Transferor", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWasteA.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // The statement is added while the frame's padding is still set. Padding is
                    // zeroed only after it, for the nested tables that follow.
                    StaticTableCommercialWasteA.AddCell(new Phrase("By signing I confirm that I have fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the waste (England and Wales Regulations) 2011", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWasteA.DefaultCell.Padding = 0;
                    CombinedPaperTableA.AddCell(new Phrase("B1 Full Name", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTableA.AddCell(new Phrase("B3 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // EmptyCheckBoxTable gets its only cell here, before its first use a few lines
                    // below. It is then reused unchanged through Sections C and D.
                    EmptyCheckBoxTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                    // RowOne receives eighteen cells, six rows of three, each pairing an address
                    // line with a question and its box. The producer question is always ticked
                    // with the X table, whatever the ticket holds.
                    RowOne.AddCell(new Phrase(ticket.DeliveryAddressShort, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(new Phrase("The producer of the waste?:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(XStaticTableCommercialWaste);
                    RowOne.AddCell(new Phrase("Company Name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(new Phrase("The importer of the waste?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(EmptyCheckBoxTable);
                    RowOne.AddCell(new Phrase(ticket.DeliveryAddressLine1, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(EmptyCheckBoxTable);
                    RowOne.AddCell(new Phrase(ticket.DeliveryAddressLine2, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(EmptyCheckBoxTable);
                    RowOne.AddCell(new Phrase(ticket.DeliveryAddressTown, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(EmptyCheckBoxTable);
                    // A single row of four cells that is nested into the first column of RowOne's
                    // sixth row.
                    OneOne.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOne.AddCell(new Phrase(ticket.DeliveryAddressPostcode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOne.AddCell(new Phrase("SIC Code (2007)", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOne.AddCell(new Phrase(ticket.SicCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Padding drops to zero only while the nested table is added. It is set back
                    // to 3 so the text cells after it keep their spacing.
                    RowOne.DefaultCell.Padding = 0;
                    RowOne.AddCell(OneOne);
                    RowOne.DefaultCell.Padding = 3f;
                    RowOne.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOne.AddCell(EmptyCheckBoxTable);
                    // Four cells in two columns: two labels, then a dotted write-in line under
                    // each.
                    Row2.AddCell(new Phrase("B2 Name of your unitary authority or council", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row2.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row2.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row2.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    // Eight cells over four columns, forming two rows. Date is filled from the
                    // ticket, while signature and name are left as dotted lines to be completed by
                    // hand. Representing uses a 7-point font, smaller than the cells around it.
                    Row3.AddCell(new Phrase("Transferor's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase(ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3.AddCell(new Phrase(ticket.DeliveryAddressName, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                    // The four nested tables become the frame's successive rows after the heading
                    // and the statement.
                    StaticTableCommercialWasteA.AddCell(CombinedPaperTableA);
                    StaticTableCommercialWasteA.AddCell(RowOne);
                    StaticTableCommercialWasteA.AddCell(Row2);
                    StaticTableCommercialWasteA.AddCell(Row3);
                    PDFDocument.Add(StaticTableCommercialWasteA);
                    Paragraph paragraph3 = new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK));
                    PDFDocument.Add(paragraph3);
                    #endregion Commercial Waste Table 2

                    #region Commercial Waste Table 3

                    // Section C repeats Section B's layout but fills it from the ticket's supplier
                    // fields.
                    PdfPTable StaticTableCommercialWasteB = CreateTable(new float[] { 100f }, 3f, 0.5f, "black");
                    PdfPTable CombinedPaperTableB = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable RowOneB = CreateTable(new float[] { 50f, 47f, 3f }, 3f, 0.5f, "black");
                    PdfPTable OneOneB = CreateTable(new float[] { 25f, 25f, 30f, 20f }, 3f, 0.5f, "black");
                    PdfPTable Row2B = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable Row3B = CreateTable(new float[] { 25f, 25f, 25f, 25f }, 3f, 0.5f, "black");


                    StaticTableCommercialWasteB.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    StaticTableCommercialWasteB.AddCell(new Phrase("SECTION C - Person collecting the waste - Transferee", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWasteB.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    StaticTableCommercialWasteB.DefaultCell.Padding = 0;
                    // A null supplier name prints just the C1 prefix.
                    CombinedPaperTableB.AddCell(new Phrase("C1 " + ticket.SupplierNameFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTableB.AddCell(new Phrase("C2 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // RowOneB takes twelve cells, four rows of three. Its first text cell is a
                    // dotted write-in line instead of ticket data.
                    RowOneB.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(EmptyCheckBoxTable);
                    RowOneB.AddCell(new Phrase("Company name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(EmptyCheckBoxTable);
                    RowOneB.AddCell(new Phrase(ticket.SupplierAddressLn1FromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(EmptyCheckBoxTable);
                    RowOneB.AddCell(new Phrase(ticket.SupplierAddressLn2FromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneB.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // The carrier box is ticked only when the licence string is neither null nor
                    // empty. For example, an empty string leaves the box empty, while any
                    // non-empty value ticks it and is printed again in Row2B.
                    if (!string.IsNullOrEmpty(ticket.SupplierWasteCarrierLicenceFromVehSch))
                    {
                        RowOneB.AddCell(XStaticTableCommercialWaste);
                    }
                    else
                    {
                        RowOneB.AddCell(EmptyCheckBoxTable);
                    }
                    // Postcode and vehicle registration share one nested row of four cells.
                    OneOneB.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOneB.AddCell(new Phrase(ticket.SupplierPostcodeFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOneB.AddCell(new Phrase("Vehicle Reg", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOneB.AddCell(new Phrase(ticket.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row2B.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row2B.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // This uses the same switch as Section B: zero padding around the nested
                    // table, then back to 3 for the text cell after it.
                    Row2B.DefaultCell.Padding = 0;
                    Row2B.AddCell(OneOneB);
                    Row2B.DefaultCell.Padding = 3f;
                    Row2B.AddCell(new Phrase(ticket.SupplierWasteCarrierLicenceFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Unlike Section B, the Name cell is filled with the ticket's driver, and
                    // Representing uses the supplier name.
                    Row3B.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase(ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase(ticket.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3B.AddCell(new Phrase(ticket.SupplierNameFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWasteB.AddCell(CombinedPaperTableB);
                    StaticTableCommercialWasteB.AddCell(RowOneB);
                    StaticTableCommercialWasteB.AddCell(Row2B);
                    StaticTableCommercialWasteB.AddCell(Row3B);
                    PDFDocument.Add(StaticTableCommercialWasteB);

                    Paragraph paragraph4 = new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK));
                    PDFDocument.Add(paragraph4);
                    #endregion Commercial Waste Table 3

                    #region Commercial Waste Table 4

                    // Section D uses the same frame and nested-table structure, filled from the
                    // ticket's outlet fields.
                    PdfPTable StaticTableCommercialWasteC = CreateTable(new float[] { 100f }, 3f, 0.5f, "black");
                    PdfPTable CombinedPaperTableC = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable RowOneC = CreateTable(new float[] { 50f, 47f, 3f }, 3f, 0.5f, "black");
                    PdfPTable OneOneC = CreateTable(new float[] { 25f, 25f, 30f, 20f }, 3f, 0.5f, "black");
                    PdfPTable Row2C = CreateTable(new float[] { 50f, 50f }, 3f, 0.5f, "black");
                    PdfPTable Row3C = CreateTable(new float[] { 25f, 25f, 25f, 25f }, 3f, 0.5f, "black");


                    StaticTableCommercialWasteC.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    StaticTableCommercialWasteC.AddCell(new Phrase("SECTION D - Place of Transfer / Disposal", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWasteC.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    StaticTableCommercialWasteC.DefaultCell.Padding = 0;
                    CombinedPaperTableC.AddCell(new Phrase("D1 Address of transfer or collection point", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    CombinedPaperTableC.AddCell(new Phrase("D2 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(new Phrase(ticket.OutletName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(EmptyCheckBoxTable);
                    RowOneC.AddCell(new Phrase("Company name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // The permit box is ticked only when OutletWasteCode is non-null and
                    // non-empty. The same value is printed as the registration number in Row2C.
                    if (!string.IsNullOrEmpty(ticket.OutletWasteCode))
                    {
                        RowOneC.AddCell(XStaticTableCommercialWaste);
                    }
                    else
                    {
                        RowOneC.AddCell(EmptyCheckBoxTable);
                    }
                    RowOneC.AddCell(new Phrase(ticket.OutletAddressLine1, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(EmptyCheckBoxTable);
                    RowOneC.AddCell(new Phrase(ticket.OutletAddressLine2, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    RowOneC.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // This completes twelve cells, four full rows. The carrier box in this section
                    // is always left empty.
                    RowOneC.AddCell(EmptyCheckBoxTable);
                    OneOneC.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOneC.AddCell(new Phrase(ticket.OutletAddressPostcode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Two blank cells pad OneOneC out to four, because a short row would not be
                    // drawn.
                    OneOneC.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    OneOneC.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row2C.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row2C.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row2C.DefaultCell.Padding = 0;
                    Row2C.AddCell(OneOneC);
                    Row2C.DefaultCell.Padding = 3f;
                    Row2C.AddCell(new Phrase(ticket.OutletWasteCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Row3C leaves the name as a dotted line to be written in, and takes
                    // Representing from the outlet name.
                    Row3C.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase(ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    Row3C.AddCell(new Phrase(ticket.OutletName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    StaticTableCommercialWasteC.AddCell(CombinedPaperTableC);
                    StaticTableCommercialWasteC.AddCell(RowOneC);
                    StaticTableCommercialWasteC.AddCell(Row2C);
                    StaticTableCommercialWasteC.AddCell(Row3C);
                    // No spacer follows the last section, so the next ticket's header comes
                    // straight after it.
                    PDFDocument.Add(StaticTableCommercialWasteC);

                    #endregion Commercial Waste Table 4
                }
            }
            catch (Exception error)
            {
                // The message is read into a local, and the exception is then rethrown with
                // throw;, which keeps its original stack trace. GeneratePDF therefore stops before
                // Close is reached.
                string errorIs = error.Message;
                throw;
            }
        }
    }
}
