/*
 * Builds an A4 PDF in memory with iTextSharp, holding one waste transfer ticket for each job
 * record in a list. The constructor creates the document, its MemoryStream and the writer that
 * links them. GeneratePDF stores the title and company details, opens the document and hands the
 * list to GenerateReportData, then closes the document and returns the stream. For each job,
 * GenerateReportData lays out a header, then sections A to D as nested tables with tick boxes,
 * dotted write-in lines and signature images. A job with attached images gets an extra page of
 * them. CompanyInfo is only assigned in GeneratePDF, so the layout step depends on GeneratePDF
 * running first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    /// <summary>
    /// Keeps its document, stream and close setting in members inherited from PDFBase, so each
    /// instance writes into a single document and a single stream.
    /// </summary>
    public class PDFSkipTicket26_1 : PDFBase
    {

        /// <summary>
        /// The writer that renders PDFDocument into DocumentMemoryStream; it is created once in the
        /// constructor.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Stays null until GeneratePDF assigns it, and GenerateReportData dereferences it straight
        /// away, so layout cannot run before that assignment.
        /// </summary>
        CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Margins arrive as left, top, right, bottom, while iTextSharp's Document constructor
        /// wants left, right, top, bottom, so the arguments are reordered in the next call.
        /// </summary>
        public PDFSkipTicket26_1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Each page is A4, and the margins are passed in Document's own order (left, right,
            // top, bottom).
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document, so every element later added to
            // PDFDocument is written as PDF bytes into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            // When the writer's CloseStream is true, closing the document also closes the
            // MemoryStream. When it is false, the stream stays open for the caller to read.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Runs the whole build in three steps: open, lay out every job, close. It returns the same
        /// MemoryStream the constructor created, with the PDF fully written once Close has run.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            // Must be set before GenerateReportData, which reads the ticket logo URL from it.
            CompanyInfo = compInfo;

            // The document has to be open before any element is added, so the layout step only
            // runs after this call.
            PDFDocument.Open();

            GenerateReportData(data);

            // Closing flushes the finished PDF into the stream, and also closes that stream when
            // CloseStream is true.
            PDFDocument.Close();

            // The stream is rewound only if it is still open. A closed MemoryStream rejects a
            // Position change, although ToArray still returns its bytes.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes one ticket per job. The first job starts on the current page and every later job
        /// starts on a new page. Each job also gets an optional images page and a closing spacer
        /// paragraph. An empty list adds no content. A null list or a null CompanyInfo throws
        /// before anything is added.
        /// </summary>
        void GenerateReportData(List<SkipJobDetails> data)
        {
            try
            {
                // Loaded once and reused in every ticket's header. When it comes back null, a
                // blank cell takes the logo's place.
                Image logoImg = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
                // Used only for the spacer row in the images section.
                Font smallFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                // Skips the page break before the first job. For example, with three jobs NewPage
                // runs before the second and the third, giving one page per ticket plus any image
                // pages.
                bool newPage = false;

                foreach (SkipJobDetails jobData in data)
                {
                    if (newPage)
                        PDFDocument.NewPage();

                    newPage = true;

                    //Initialise

                    PdfPTable MainTable = CreateTable(new[] { 5f, 25f, 5f, 65f }, 1);
                    // The header is a four-column table with relative widths 5, 25, 5 and 65: the
                    // logo sits in the second column and the contact block in the fourth. The
                    // contact block is a one-column table holding the address line, with a nested
                    // two-column table below it for phone, fax, e-mail and web.
                    PdfPTable addressTable = CreateTable(new[] { 100f }, 1);
                    PdfPTable addressTable2 = CreateTable(new[] { 50f, 50f }, 1);

                    // A single row of six cells: a spacer, the form title, a spacer, the
                    // instruction, a spacer and the ticket number. The widths are relative (5, 40,
                    // 5, 50, 5, 20), so the title gets 40/125 of the row.
                    PdfPTable TransferNoteTable = CreateTable(new[] { 5f, 40f, 5f, 50f, 5f, 20f }, 1);

                    // The first header row is spacer, logo, spacer, address block. These four
                    // AddCell calls must stay in this order to fill the four columns.
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    if (logoImg != null)
                        MainTable.AddCell(logoImg);
                    else
                        MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    // The address and contact lines are literal text, so every ticket shows the
                    // same details whatever CompanyInfo holds.
                    addressTable.AddCell(new Phrase("Sample Recycling Ltd, 1 Example Road, Exampletown, Sampleshire AB1 2CD", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    addressTable2.AddCell(new Phrase("Tel: (01000) 000001", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    addressTable2.AddCell(new Phrase("Fax: (01000) 000002", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    addressTable2.AddCell(new Phrase("E-mail: info@sample-recycling.example", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    addressTable2.AddCell(new Phrase("Web: www.sample-recycling.example", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Nesting the two-column table as one cell puts the four contact items in two
                    // rows of two under the address line.
                    addressTable.AddCell(addressTable2);
                    MainTable.AddCell(addressTable);

                    // Starts the second header row. The label that follows lands in the logo
                    // column, directly under the logo.
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    // Default-cell settings apply to cells added after they are set. Centring here
                    // and restoring left alignment straight after affects only the label.
                    MainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    MainTable.AddCell(new Phrase("RECYCLING & WASTE MANAGEMENT", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                    MainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    // Spacer cells that pad the header out below the label row.
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    MainTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));


                    TransferNoteTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    TransferNoteTable.AddCell(new Phrase("Duty of Care: Waste Transfer Note", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    TransferNoteTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    TransferNoteTable.AddCell(new Phrase("Please write as clearly as possible", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    TransferNoteTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    TransferNoteTable.AddCell(new Phrase("Ticket No: " + jobData.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));

                    // The header and title tables are added before the sections, which fixes their
                    // order on the page.
                    PDFDocument.Add(MainTable);
                    PDFDocument.Add(TransferNoteTable);

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                    // A one-cell bordered table with a blank cell serves as an empty tick box.
                    // OuterSign is the same shape with an "X" in it, serving as a ticked box. Both
                    // are reused in every section of this job.
                    PdfPTable OuterFullSectionContainer = CreateTable(new[] { 100f }, 2, .5f);
                    PdfPTable OuterSign = CreateTable(new[] { 100f }, 2, .5f);
                    OuterSign.AddCell(new Phrase("X", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                    //Start Section A - this is the inner table

                    PdfPTable InnerSectionATable = CreateTable(new[] { 100f }, 3, .5f);
                    // Section A is a one-column outer table holding a two-column grid. The grid
                    // pairs the A1 and A2 headings, then the waste type and product, then the EWC
                    // code and the A3 heading, then two dotted write-in lines, and finally a
                    // full-width row for driver instructions.
                    PdfPTable InnerSectionATableSigning = CreateTable(new[] { 50f, 50f }, 3, .5f);

                    PdfPTable InnerSubTableA = CreateTable(new[] { 100f }, 2, 0);
                    // A single width value gives one column, so the value itself has no effect on
                    // the layout.
                    PdfPTable WasteECTable = CreateTable(new[] { 10f }, 2, 0);
                    // Joins the product code and name with " - ". For example, code P1 and name
                    // Skip give "P1 - Skip", shown under the A2 heading.
                    InnerSubTableA.AddCell(new Phrase(jobData.ProductCode + " - " + jobData.Product, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    WasteECTable.AddCell(new Phrase(jobData.WasteTypeDescription, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    // Only the title cell gets the grey background. The colour is reset to white
                    // next, so later cells stay white.
                    InnerSectionATable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    InnerSectionATable.AddCell(new Phrase("SECTION A - Description of the waste", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionATable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // With zero padding, the nested grid fills the outer cell with no inner gap.
                    InnerSectionATable.DefaultCell.Padding = 0;

                    InnerSectionATableSigning.AddCell(new Phrase("A1 Waste Description", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionATableSigning.AddCell(new Phrase("A2 How is the waste contained?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionATableSigning.AddCell(WasteECTable);
                    InnerSectionATableSigning.AddCell(InnerSubTableA);

                    InnerSectionATableSigning.AddCell(new Phrase("EWC Code: " + jobData.WasteTypeEWCCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionATableSigning.AddCell(new Phrase("A3 How much waste? For example, number of sacks, weight", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionATableSigning.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionATableSigning.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                    // Colspan on the default cell makes the next cell span both columns, so the
                    // driver instructions use the full width. No cell is added to this grid after
                    // that one.
                    InnerSectionATableSigning.DefaultCell.Colspan = 2;
                    InnerSectionATableSigning.AddCell(new Phrase("Driver Instructions:- " + jobData.Notes, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                  
                    InnerSectionATable.AddCell(InnerSectionATableSigning);

                    PDFDocument.Add(InnerSectionATable);

                    #region Section B

                    // A small blank paragraph leaves a gap between the section tables.
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                    PdfPTable InnerSectionBTable = CreateTable(new[] { 100f }, 3, .5f);
                    PdfPTable InnerSectionBTableSigning = CreateTable(new[] { 50f, 50f }, 3, .5f);
                    // The three columns hold the holder details, the question and a narrow tick
                    // box (3 of 100 width). Each row therefore adds exactly three cells, in that
                    // order.
                    PdfPTable InnerSubTableB = CreateTable(new[] { 50f, 47f, 3f }, 3, .5f);
                    // A four-column strip showing the postcode and SIC code in label/value pairs.
                    // It fills the first column of the last row in the holder grid.
                    PdfPTable InnerSubTableB2 = CreateTable(new[] { 25f, 25f, 30f, 20f }, 3, .5f);
                    PdfPTable InnerSectionBTableSigning2 = CreateTable(new[] { 50f, 50f }, 3, .5f);
                    PdfPTable InnerSubTableB3 = CreateTable(new[] { 25f, 25f, 25f, 25f }, 3, .5f);


                    InnerSectionBTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    InnerSectionBTable.AddCell(new Phrase("SECTION B - Current holder of the waste - Transferor", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionBTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // The declaration is added while the padding is still the default, so only the
                    // nested tables added after the next line lose their padding.
                    InnerSectionBTable.AddCell(new Phrase("By signing I confirm that I have fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the waste (England and Wales Regulations) 2011", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionBTable.DefaultCell.Padding = 0;
                   
                    InnerSectionBTableSigning.AddCell(new Phrase("B1 Full Name", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionBTableSigning.AddCell(new Phrase("B3 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    // The empty tick box gets its one blank cell here, before it is first nested.
                    // Without a row, the nested box would have nothing to draw.
                    OuterFullSectionContainer.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                    // First row of the holder grid: the delivery name, the producer question and a
                    // ticked box. Section B therefore always marks the holder as the producer.
                    InnerSubTableB.AddCell(new Phrase(jobData.DeliveryAddressName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(new Phrase("The producer of the waste?:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(OuterSign);
                    InnerSubTableB.AddCell(new Phrase("Company Name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(new Phrase("The importer of the waste?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableB.AddCell(OuterFullSectionContainer);
                    InnerSubTableB.AddCell(new Phrase(jobData.DeliveryAddressLine1, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(OuterFullSectionContainer);
                    InnerSubTableB.AddCell(new Phrase(jobData.DeliveryAddressLine2, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableB.AddCell(OuterFullSectionContainer);
                    InnerSubTableB.AddCell(new Phrase(jobData.DeliveryAddressLine4, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(OuterFullSectionContainer);
                    InnerSubTableB2.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB2.AddCell(new Phrase(jobData.DeliveryAddressPostcode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB2.AddCell(new Phrase("SIC Code (2007)", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB2.AddCell(new Phrase(jobData.SICCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    // Padding is set to zero only around the nested postcode strip and then put
                    // back to 3, so the surrounding text cells keep their spacing.
                    InnerSubTableB.DefaultCell.Padding = 0;
                    InnerSubTableB.AddCell(InnerSubTableB2);
                    InnerSubTableB.DefaultCell.Padding = 3;

                    InnerSubTableB.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB.AddCell(OuterFullSectionContainer);

                    // Two headings over two dotted write-in lines, for the council name and the
                    // registration number.
                    InnerSectionBTableSigning2.AddCell(new Phrase("B2 Name of your unitary authority or council", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionBTableSigning2.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionBTableSigning2.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionBTableSigning2.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableB3.AddCell(new Phrase("Transferor's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // The customer signature image is drawn when present. Otherwise a dotted line
                    // is left for a hand signature.
                    if (jobData.PdfCustomerSignature != null)
                    {
                        Image signatureImage = Image.GetInstance(jobData.PdfCustomerSignature, BaseColor.RED);
                        // The signature sits in a borderless single-column table whose default
                        // cell has a fixed height of 18 points, so the image row keeps that height
                        // inside the four-column signing strip.
                        PdfPTable sigCellB = CreateTable(new[] { 100f }, 0, 0, "none");
                        sigCellB.DefaultCell.FixedHeight = 18;
                        sigCellB.AddCell(signatureImage);
                        InnerSubTableB3.AddCell(sigCellB);
                    }
                    else
                    {
                        InnerSubTableB3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    }
                    InnerSubTableB3.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // All three signing strips (B, C and D) show the same job date.
                    InnerSubTableB3.AddCell(new Phrase(jobData.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB3.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // A recorded signer name is printed in 10-point type. A null or empty name
                    // falls back to a dotted line of the same size.
                    if (!string.IsNullOrEmpty(jobData.CustomerSignedBy))
                        InnerSubTableB3.AddCell(new Phrase(jobData.CustomerSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    else
                        InnerSubTableB3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableB3.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableB3.AddCell(new Phrase(jobData.DeliveryAddressName, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                    // The four parts stack in the outer one-column table in this order: headings,
                    // holder grid, registration lines, signing strip.
                    InnerSectionBTable.AddCell(InnerSectionBTableSigning);
                    InnerSectionBTable.AddCell(InnerSubTableB);
                    InnerSectionBTable.AddCell(InnerSectionBTableSigning2);
                    InnerSectionBTable.AddCell(InnerSubTableB3);

                    PDFDocument.Add(InnerSectionBTable);

                    #endregion

                    #region Section C

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                    // Section C uses the same table shapes as section B, filled from the vehicle
                    // schedule supplier fields and the driver.
                    PdfPTable InnerSectionCTable = CreateTable(new[] { 100f }, 3, .5f);
                    PdfPTable InnerSectionCTableSigning = CreateTable(new[] { 50f, 50f }, 3, .5f);
                    PdfPTable InnerSubTableC = CreateTable(new[] { 50f, 47f, 3f }, 3, .5f);
                    PdfPTable InnerSubTableC2 = CreateTable(new[] { 25f, 25f, 30f, 20f }, 3, .5f);
                    PdfPTable InnerSectionCTableSigning2 = CreateTable(new[] { 50f, 50f }, 3, .5f);
                    PdfPTable InnerSubTableC3 = CreateTable(new[] { 25f, 25f, 25f, 25f }, 3, .5f);


                    InnerSectionCTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    InnerSectionCTable.AddCell(new Phrase("SECTION C - Person collecting the waste - Transferee", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionCTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    InnerSectionCTable.DefaultCell.Padding = 0;

                    // The supplier name is printed inline after the C1 label, and a dotted line
                    // below it is left for writing.
                    InnerSectionCTableSigning.AddCell(new Phrase("C1 " + jobData.SupplierNameFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionCTableSigning.AddCell(new Phrase("C2 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableC.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(OuterFullSectionContainer);
                    InnerSubTableC.AddCell(new Phrase("Company name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(OuterFullSectionContainer);

                    InnerSubTableC.AddCell(new Phrase(jobData.SupplierAddressLn1FromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(OuterFullSectionContainer);
                    InnerSubTableC.AddCell(new Phrase(jobData.SupplierAddressLn2FromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    // The carrier box is ticked only when the supplier's waste carrier licence is
                    // non-empty. For example, any licence text gives "X", while a null or empty
                    // value leaves the box blank.
                    if (!string.IsNullOrEmpty(jobData.SupplierWasteCarrierLicenceFromVehSch))
                        InnerSubTableC.AddCell(OuterSign);
                    else
                        InnerSubTableC.AddCell(OuterFullSectionContainer);

                    // Unlike section B, this postcode and vehicle strip is nested in the
                    // registration table rather than in the question grid.
                    InnerSubTableC2.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC2.AddCell(new Phrase(jobData.SupplierPostcodeFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC2.AddCell(new Phrase("Vehicle Reg", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC2.AddCell(new Phrase(jobData.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionCTableSigning2.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionCTableSigning2.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    // Zero padding applies only while the strip is added and is then restored to 3
                    // for the licence cell beside it.
                    InnerSectionCTableSigning2.DefaultCell.Padding = 0;
                    InnerSectionCTableSigning2.AddCell(InnerSubTableC2);
                    InnerSectionCTableSigning2.DefaultCell.Padding = 3;

                    // The same licence value that decides the carrier tick is printed under the
                    // registration number heading.
                    InnerSectionCTableSigning2.AddCell(new Phrase(jobData.SupplierWasteCarrierLicenceFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableC3.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Uses the driver signature when present, with the same fixed-height wrapper
                    // as section B.
                    if (jobData.PdfDriverSignature != null)
                    {
                        Image signatureImage = Image.GetInstance(jobData.PdfDriverSignature, BaseColor.RED);
                        PdfPTable sigCellC = CreateTable(new[] { 100f }, 0, 0, "none");
                        sigCellC.DefaultCell.FixedHeight = 18;
                        sigCellC.AddCell(signatureImage);
                        InnerSubTableC3.AddCell(sigCellC);
                    }
                    else
                    {
                        InnerSubTableC3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    }
                    InnerSubTableC3.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC3.AddCell(new Phrase(jobData.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC3.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // The driver name is printed as given, with no dotted-line fallback, unlike
                    // the signer names in sections B and D.
                    InnerSubTableC3.AddCell(new Phrase(jobData.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC3.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableC3.AddCell(new Phrase(jobData.SupplierNameFromVehSch, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionCTable.AddCell(InnerSectionCTableSigning);
                    InnerSectionCTable.AddCell(InnerSubTableC);
                    InnerSectionCTable.AddCell(InnerSectionCTableSigning2);
                    InnerSectionCTable.AddCell(InnerSubTableC3);
                    PDFDocument.Add(InnerSectionCTable);

                    #endregion

                    #region Section D

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                    // Section D uses the same layout again, filled from the tip outlet fields and
                    // the weighbridge operator entries.
                    PdfPTable InnerSectionDTable = CreateTable(new[] { 100f }, 3, .5f);
                    PdfPTable InnerSectionDTableSigning = CreateTable(new[] { 50f, 50f }, 3, .5f);
                    PdfPTable InnerSubTableD = CreateTable(new[] { 50f, 47f, 3f }, 3, .5f);
                    PdfPTable InnerSubTableD2 = CreateTable(new[] { 25f, 25f, 30f, 20f }, 3, .5f);
                    PdfPTable InnerSectionDTableSigning2 = CreateTable(new[] { 50f, 50f }, 3, .5f);
                    PdfPTable InnerSubTableD3 = CreateTable(new[] { 25f, 25f, 25f, 25f }, 3, .5f);


                    InnerSectionDTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    InnerSectionDTable.AddCell(new Phrase("SECTION D - Place of Transfer / Disposal", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionDTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    InnerSectionDTable.DefaultCell.Padding = 0;

                    InnerSectionDTableSigning.AddCell(new Phrase("D1 Address of transfer or collection point", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionDTableSigning.AddCell(new Phrase("D2 Are you:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableD.AddCell(new Phrase(jobData.TipOutletSiteName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(new Phrase("The local authority?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(OuterFullSectionContainer);
                    InnerSubTableD.AddCell(new Phrase("Company name and address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    // The permit box is ticked when the tip outlet waste code is non-empty. That
                    // same code is printed under the registration heading further down.
                    if (!string.IsNullOrEmpty(jobData.TipOutletWasteCode))
                        InnerSubTableD.AddCell(OuterSign);
                    else
                        InnerSubTableD.AddCell(OuterFullSectionContainer);

                    InnerSubTableD.AddCell(new Phrase(jobData.TipOutletAddress1, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(OuterFullSectionContainer);
                    InnerSubTableD.AddCell(new Phrase(jobData.TipOutletAddress2, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD.AddCell(OuterFullSectionContainer);

                    // The postcode takes two of the four cells, and two blank cells fill the rest
                    // of the row.
                    InnerSubTableD2.AddCell(new Phrase("Postcode", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD2.AddCell(new Phrase(jobData.TipOutletPostcode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD2.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD2.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionDTableSigning2.AddCell(new Phrase(".....................................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    InnerSectionDTableSigning2.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionDTableSigning2.DefaultCell.Padding = 0;
                    // Padding is zeroed only for the nested strip, matching how sections B and C
                    // handle theirs.
                    InnerSectionDTableSigning2.AddCell(InnerSubTableD2);
                    InnerSectionDTableSigning2.DefaultCell.Padding = 3;

                    InnerSectionDTableSigning2.AddCell(new Phrase(jobData.TipOutletWasteCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableD3.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // Uses the weighbridge operator signature when present. Otherwise a dotted
                    // line is left for signing.
                    if (jobData.PDFWBOperatorSigniture != null)
                    {
                        Image driverSigniture = Image.GetInstance(jobData.PDFWBOperatorSigniture, BaseColor.RED);
                        PdfPTable sigCellD = CreateTable(new[] { 100f }, 0, 0, "none");
                        sigCellD.DefaultCell.FixedHeight = 18;
                        sigCellD.AddCell(driverSigniture);
                        InnerSubTableD3.AddCell(sigCellD);
                    }
                    else
                    {
                        InnerSubTableD3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    }
                    InnerSubTableD3.AddCell(new Phrase("Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD3.AddCell(new Phrase(jobData.Date, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD3.AddCell(new Phrase("Name:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // A null or empty operator name falls back to a dotted line.
                    if (!string.IsNullOrEmpty(jobData.WBOperatorName))
                        InnerSubTableD3.AddCell(new Phrase(jobData.WBOperatorName, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                    else
                        InnerSubTableD3.AddCell(new Phrase(".................................................", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                    InnerSubTableD3.AddCell(new Phrase("Representing:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    InnerSubTableD3.AddCell(new Phrase(jobData.TipOutletSiteName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                    InnerSectionDTable.AddCell(InnerSectionDTableSigning);
                    InnerSectionDTable.AddCell(InnerSubTableD);
                    InnerSectionDTable.AddCell(InnerSectionDTableSigning2);
                    InnerSectionDTable.AddCell(InnerSubTableD3);
                    PDFDocument.Add(InnerSectionDTable);

                    #endregion

                    //OPTIONAL PAGE IF IMAGES SENT ASLONG WITH THE JOB

                    if (jobData.AssociatedImagesRaw != null && jobData.AssociatedImagesRaw.Any())
                    {
                        // Runs only for a non-null, non-empty image list. The images start on a
                        // fresh page after section D, and the next job then starts on another new
                        // page.
                        PDFDocument.NewPage();

                        // Header styling is set straight on the default cell: grey background,
                        // half-point black border, padding 4. It is then reset to white, no border
                        // and no padding, so the spacer and image cells have no frame.
                        PdfPTable AssociatedImagesTable = CreateTable(new[] { 100f }, 4, 0, "none");
                        AssociatedImagesTable.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                        AssociatedImagesTable.DefaultCell.BorderWidth = .5f;
                        AssociatedImagesTable.DefaultCell.BorderColor = BaseColor.BLACK;
                        AssociatedImagesTable.DefaultCell.Padding = 4;
                        AssociatedImagesTable.AddCell(new Phrase("SECTION E - Images", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                        AssociatedImagesTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        AssociatedImagesTable.DefaultCell.BorderWidth = 0;
                        AssociatedImagesTable.DefaultCell.Padding = 0;
                        AssociatedImagesTable.AddCell(new Phrase(" ", smallFont));


                        // Each byte array becomes one image cell, and so one row of the
                        // single-column table, in list order. Image.GetInstance works out the
                        // format from the bytes themselves.
                        foreach (byte[] itm in jobData.AssociatedImagesRaw)
                        {
                            AssociatedImagesTable.AddCell(Image.GetInstance(itm));
                        }


                        PDFDocument.Add(AssociatedImagesTable);
                    }

                    // A 12-point blank paragraph closes each ticket.
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));

                }
            }
            catch (Exception ex)
            {
                string m = ex.Message;
                // The bare throw rethrows the original exception with its stack trace. A failure
                // on any job, such as unreadable image bytes, ends the whole build and GeneratePDF
                // never reaches Close.
                throw;
            }
        }





    }
}
