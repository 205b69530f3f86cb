/*
 * Builds an A4 PDF in memory with one printed waste-transfer ticket for each JobItem passed in.
 * GeneratePDF stores the company information, opens the document, lets GenerateReportData add the
 * tables for every item, then closes the document and returns the MemoryStream. Each ticket is a
 * header row, a title row with the ticket number, and sections A to D. These are nested iTextSharp
 * tables filled from the item's fields, with dotted runs as blanks for handwriting. The
 * constructor must run first, because it creates the Document, the stream and the writer that both
 * methods share.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using Common = FenbeNia;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Each instance owns one Document, one MemoryStream and one PdfWriter. It is built for a
    /// single GeneratePDF call, since that call opens and closes the document.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport28 : PDFBase
    {
        /// <summary>
        /// The margins are passed to Document in iTextSharp's left, right, top, bottom order, so
        /// paddingRight and paddingTop swap places relative to this signature. closeWriterOpen
        /// becomes CloseStream. When it is true, closing the document also closes
        /// DocumentMemoryStream.
        /// </summary>
        public PDFVehicleScheduleTicketsReport28(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer must be attached before PDFDocument.Open in GeneratePDF; otherwise the
            // added content is written nowhere.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            // Copying the flag to the writer decides whether PDFDocument.Close in GeneratePDF
            // closes the MemoryStream as well.
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Kept as a field so the constructor can set its CloseStream flag after GetInstance
        /// returns it.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
       
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }        
        public string ReportDataHeader { get; set; }        
        /// <summary>
        /// Set by GeneratePDF before GenerateReportData runs, because GenerateReportData reads
        /// ImgTicketUrl from it. A null compInfo makes that read throw.
        /// </summary>
        FenbeNia.CompanyInformation CompanyInfo = null;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Call order matters: Open, then all content, then Close. For example, three items produce
        /// three consecutive tickets in one PDF. The returned stream is closed if CloseStream was
        /// true, but MemoryStream.ToArray still works on a closed stream.
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user, Common.CompanyInformation compInfo)
        {
            CompanyInfo = compInfo;
            PDFDocument.Open();
            //generate report data
            GenerateReportData(data, user);
            // iTextSharp refuses to close a document with no pages. With an empty list, a single
            // blank phrase gives the PDF one empty page instead.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            // Close flushes the writer's remaining output into DocumentMemoryStream. It must come
            // before the stream is read or rewound.
            PDFDocument.Close();  
            // Position can only be reset on an open stream; a closed MemoryStream would throw
            // here. Rewinding lets the caller read the PDF from the start.
            if(!this.CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;            
        }

        /// <summary>
        /// Adds every item's ticket straight to PDFDocument, so it relies on GeneratePDF having
        /// opened the document and set CompanyInfo. A null list throws at the foreach.
        /// </summary>
        private void GenerateReportData(List<JobItem> data, string user)
        {          
            try
            {                
                // Loaded once, outside the loop, and reused in the header of every ticket. A null
                // result is handled per ticket with a blank cell.
                iTextSharp.text.Image imgpdfPageHead = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
                Font normalFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                // All tables are created afresh inside this loop. No cell or DefaultCell setting
                // carries from one ticket to the next.
                foreach (JobItem ji in data)
                {
                    // In iTextSharp a PdfPTable drops an incomplete last row, so the cell counts
                    // below match each width array. tb1 gets twelve cells, which make three rows
                    // of four.
                    PdfPTable tb1 = CreateTable(new float[] { 5, 25, 5,65 }, 1, 0,"black");
                    PdfPTable tb11 = CreateTable(new float[] { 100 }, 1, 0,"black");
                    PdfPTable tb111 = CreateTable(new float[] { 50, 50 }, 1, 0, "black");

                    PdfPTable tb2 = CreateTable(new float[] { 5, 40, 5, 50, 5, 20 }, 1, 0,"black");

                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Keeps tb1's cell count at twelve whether or not the logo exists. Without
                    // this, the blank keeps the columns aligned in place of the image.
                    if(imgpdfPageHead != null)
                    {
                        tb1.AddCell(imgpdfPageHead);
                    }
                    else
                    {
                        tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    }
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // tb11 has one column with two rows: the address line, then the nested contact
                    // table tb111. tb111 pairs each contact line with a blank cell across its two
                    // columns.
                    tb11.AddCell(new Phrase("Sample Holdings Limited, Example Lane, Sampletown AB1 2CD", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb111.AddCell(new Phrase("Tel: 0000 000 0000 ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb111.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb111.AddCell(new Phrase("E-mail: accounts@sampleholdings.example", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb111.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb11.AddCell(tb111);
                    tb1.AddCell(tb11);
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));


                    // DefaultCell settings apply only to cells added after them. Centring is
                    // therefore switched on for this one cell and set back to left at once.
                    tb1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    tb1.AddCell(new Phrase("RECYCLING & WASTE MANAGEMENT", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                    tb1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;


                    // Six blank cells complete the second row and fill the third row, so tb1
                    // renders all twelve cells.
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // tb2 has six widths and gets exactly six cells, forming a single row with the
                    // title, a writing note and the ticket number in 12pt.
                    tb2.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb2.AddCell(new Phrase("Duty of Care: Waste Transfer Note", FontFactory.GetFont("Helvetica", 11, Font.BOLD, BaseColor.BLACK)));
                    tb2.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb2.AddCell(new Phrase("Please write as clearly as possible", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb2.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb2.AddCell(new Phrase("Ticket No: " + ji.TicketNo, FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK)));


                    // Adding tb1 before tb2 puts the header above the title row. The blank
                    // paragraph that follows spaces the sections apart.
                    PDFDocument.Add(tb1);
                    PDFDocument.Add(tb2);

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                    //SectionA                    
                    PdfPTable tb3 = CreateTable(new float[] { 100 }, 2f, 0.5f, "black");
                    // tb33 is the marked box, a one-cell table holding X. tb3 gets its blank cell
                    // later and stands for an unmarked box. Both are placed in the narrow third
                    // column of the role tables.
                    PdfPTable tb33 = CreateTable(new float[] { 100 }, 2f, 0.5f, "black");
                    tb33.AddCell(new Phrase("X", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

                    PdfPTable tb30 = CreateTable(new float[] { 100 }, 3f, 0.5f, "black");
                    PdfPTable tb31 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb32 = CreateTable(new float[] { 100 }, 2f, 0f, "black");
                    // Its two dotted rows give handwriting lines under the A1 waste type, in the
                    // left column of tb31.
                    PdfPTable tb34 = CreateTable(new float[] { 10 }, 2f, 0f, "black");                    
                    
                    // C# string concatenation treats a null Product or ProductDescription as
                    // empty, so a missing value prints only the dash part.
                    tb32.AddCell(new Phrase(ji.Product + " - " + ji.ProductDescription, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb32.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // StringRepeat(".", 98) yields 98 dots at 10pt, roughly filling a half-width
                    // column as a write-in line.
                    tb34.AddCell(new Phrase(StringRepeat(".", 98), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb34.AddCell(new Phrase(StringRepeat(".", 98), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                    // Only the section heading gets the grey background. It is reset to white, and
                    // padding to zero, so the nested tb31 added afterwards fills its cell edge to
                    // edge.
                    tb30.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    tb30.AddCell(new Phrase("SECTION A - Description of the waste", FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK)));
                    tb30.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    tb30.DefaultCell.Padding = 0;

                    // tb31's eight cells form four rows in two columns. The rows are: A1 and A2
                    // labels; write-in lines and product text; EWC code and the A3 question; then
                    // two dotted answer lines.
                    tb31.AddCell(new Phrase("A1 " +ji.WasteTypeDescription, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb31.AddCell(new Phrase("A2 How is the waste contained?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb31.AddCell(tb34);
                    tb31.AddCell(tb32);


                    tb31.AddCell(new Phrase("EWC Code: "+ ji.EwcCode, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb31.AddCell(new Phrase("A3 How much waste? For example, number of sacks, weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb31.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb31.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb30.AddCell(tb31);
                    PDFDocument.Add(tb30);

                    //End of Section A
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                    //Section B 

                    PdfPTable tb4 = CreateTable(new float[] { 100 }, 3f, 0.5f, "black");
                    // Sections B, C and D share one layout. There is a one-column frame, a
                    // two-column label row, and a three-column role table whose narrow last column
                    // holds tb3 or tb33. Then come a postcode table, a registration table and a
                    // four-column signature table.
                    PdfPTable tb41 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb42 = CreateTable(new float[] { 50, 47, 3 }, 3f, 0.5f, "black");
                    PdfPTable tb43 = CreateTable(new float[] { 25, 25, 30,20 }, 3f, 0.5f, "black");
                    PdfPTable tb44 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb45 = CreateTable(new float[] { 25,25,25,25 }, 3f, 0.5f, "black");


                    tb4.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    tb4.AddCell(new Phrase("SECTION B - Current holder of the waste - Transferor", FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK)));
                    tb4.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    // This statement cell keeps the default padding. Padding is zeroed only
                    // afterwards, so the nested tables below sit flush inside the frame.
                    tb4.AddCell(new Phrase("By signing I confirm that I have fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the waste (England and Wales Regulations) 2011", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb4.DefaultCell.Padding = 0;

                    tb41.AddCell(new Phrase("B1 Full Name", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb41.AddCell(new Phrase("B3 Are you:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // tb3 gets its only cell here, before its first use in tb42 below. Every later
                    // placement of tb3 shows this blank cell.
                    tb3.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                    // Address lines longer than 55 characters are cut to their first 54. For
                    // example, a 70-character line prints 54 characters. Reading Length on a null
                    // address line throws, and the catch below passes that exception on.
                    tb42.AddCell(new Phrase(ji.DeliveryAddressShort.Length > 55 ? ji.DeliveryAddressShort.Substring(0, 54) : ji.DeliveryAddressShort, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(new Phrase("The producer of the waste?:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // In section B the producer row is always marked with X. The other role rows
                    // get the blank tb3.
                    tb42.AddCell(tb33);
                    tb42.AddCell(new Phrase("Company Name and address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(new Phrase("The importer of the waste?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(tb3);
                    tb42.AddCell(new Phrase(ji.DeliveryAddressLine1.Length > 55 ? ji.DeliveryAddressLine1.Substring(0, 54) : ji.DeliveryAddressLine1, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(new Phrase("The local authority?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(tb3);
                    tb42.AddCell(new Phrase(ji.DeliveryAddressLine2.Length > 55 ? ji.DeliveryAddressLine2.Substring(0, 54) : ji.DeliveryAddressLine2, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(tb3);
                    tb42.AddCell(new Phrase(ji.DeliveryAddressLine3.Length > 55 ? ji.DeliveryAddressLine3.Substring(0, 54) : ji.DeliveryAddressLine3, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(tb3);

                    // tb43 takes four cells, postcode and SIC code with their labels, as one row
                    // nested in tb42's first column.
                    tb43.AddCell(new Phrase("Postcode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb43.AddCell(new Phrase(ji.DeliveryAddressPostcode, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb43.AddCell(new Phrase("SIC Code (2007)", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb43.AddCell(new Phrase(ji.SicCode, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Padding is zeroed only while the nested tb43 is added, so it fills the cell.
                    // It is then set back to 3 for the remaining text cells.
                    tb42.DefaultCell.Padding = 0;
                    tb42.AddCell(tb43);
                    tb42.DefaultCell.Padding = 3;
                    // This label and the tb3 after it complete tb42's sixth row. tb42 gets
                    // eighteen cells in all, six rows of three.
                    tb42.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb42.AddCell(tb3);

                    tb44.AddCell(new Phrase("B2 Name of your unitary authority or council", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb44.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Dotted blanks under the B2 and registration-number labels, to be filled in
                    // by hand.
                    tb44.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb44.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                    tb45.AddCell(new Phrase("Transferor's signature:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // 48 dots suit a quarter-width column, half the length used for the 50%
                    // columns.
                    tb45.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb45.AddCell(new Phrase("Date:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb45.AddCell(new Phrase(ji.Date, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb45.AddCell(new Phrase("Name:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb45.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb45.AddCell(new Phrase("Representing:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // In this quarter-width cell the short address is cut harder. A value longer
                    // than 31 characters becomes its first 30, printed in 7pt.
                    tb45.AddCell(new Phrase(ji.DeliveryAddressShort.Length > 31 ? ji.DeliveryAddressShort.Substring(0, 30) : ji.DeliveryAddressShort, FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));

                    // The four nested tables stack as rows of tb4's single column, in this order,
                    // below the heading and statement.
                    tb4.AddCell(tb41);
                    tb4.AddCell(tb42);
                    tb4.AddCell(tb44);
                    tb4.AddCell(tb45);

                    PDFDocument.Add(tb4);

                    //End of Section B 

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                    //Section C 

                    PdfPTable tb5 = CreateTable(new float[] { 100 }, 3f, 0.5f, "black");
                    PdfPTable tb51 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb52 = CreateTable(new float[] { 50, 47, 3 }, 3f, 0.5f, "black");
                    PdfPTable tb53 = CreateTable(new float[] { 25, 25, 30,20 }, 3f, 0.5f, "black");
                    PdfPTable tb54 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb55 = CreateTable(new float[] { 25,25,25,25 }, 3f, 0.5f, "black");


                    tb5.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    tb5.AddCell(new Phrase("SECTION C - Person collecting the waste - Transferee", FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK)));
                    tb5.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    tb5.DefaultCell.Padding = 0;

                    // Section C fills the transferee side from ji's Supplier…FromVehSch fields, in
                    // place of the delivery address used in section B.
                    tb51.AddCell(new Phrase("C1 " + ji.SupplierNameFromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb51.AddCell(new Phrase("C2 Are you:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // The first column of the first row is a dotted write-in line. The supplier
                    // name is already printed in the C1 label.
                    tb52.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));                  
                    tb52.AddCell(new Phrase("The local authority?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb52.AddCell(tb3);
                    tb52.AddCell(new Phrase("Company name and address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb52.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb52.AddCell(tb3);
                    tb52.AddCell(new Phrase(ji.SupplierAddressLn1FromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb52.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb52.AddCell(tb3);
                    tb52.AddCell(new Phrase(ji.SupplierAddressLn2FromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb52.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // The carrier row is marked with X only when a licence value is present. null
                    // and the empty string both leave the box blank. The same value is printed
                    // under the registration-number label further down.
                    if (!string.IsNullOrEmpty(ji.SupplierWasteCarrierLicenceFromVehSch))
                    {
                        tb52.AddCell(tb33);
                    }
                    else
                    {
                        tb52.AddCell(tb3);
                    }

                    tb53.AddCell(new Phrase("Postcode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb53.AddCell(new Phrase(ji.SupplierPostcodeFromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Two blank cells fill tb53's four columns, because this section has no SIC
                    // code. Without them the row would be incomplete and would not render.
                    tb53.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb53.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb54.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb54.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // As in section B, padding is zeroed just for the nested postcode table and
                    // restored to 3 for the licence text after it.
                    tb54.DefaultCell.Padding = 0;
                    tb54.AddCell(tb53);
                    tb54.DefaultCell.Padding = 3;
                    tb54.AddCell(new Phrase(ji.SupplierWasteCarrierLicenceFromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    tb55.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb55.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb55.AddCell(new Phrase("Date:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb55.AddCell(new Phrase(ji.Date, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb55.AddCell(new Phrase("Name:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Unlike section B, the name and the representing party are printed from the
                    // supplier fields rather than left as dotted blanks.
                    tb55.AddCell(new Phrase(ji.SupplierContactFromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb55.AddCell(new Phrase("Representing:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb55.AddCell(new Phrase(ji.SupplierNameFromVehSch, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    tb5.AddCell(tb51);
                    tb5.AddCell(tb52);
                    tb5.AddCell(tb54);
                    tb5.AddCell(tb55);

                    PDFDocument.Add(tb5);

                    //End of Section C

                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                    //Section D 

                    PdfPTable tb6 = CreateTable(new float[] { 100 }, 3f, 0.5f, "black");
                    PdfPTable tb61 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb62 = CreateTable(new float[] { 50, 47, 3 }, 3f, 0.5f, "black");
                    PdfPTable tb63 = CreateTable(new float[] { 25, 25, 30,20 }, 3f, 0.5f, "black");
                    PdfPTable tb64 = CreateTable(new float[] { 50,50 }, 3f, 0.5f, "black");
                    PdfPTable tb65 = CreateTable(new float[] { 25,25,25,25 }, 3f, 0.5f, "black");


                    tb6.DefaultCell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    tb6.AddCell(new Phrase("SECTION D - The Transfer", FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK)));
                    tb6.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    tb6.DefaultCell.Padding = 0;

                    // Section D describes the transfer point from ji's outlet fields, using the
                    // same table shapes as sections B and C.
                    tb61.AddCell(new Phrase("D1 Address of transfer or collection point", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb61.AddCell(new Phrase("D2 Are you:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    tb62.AddCell(new Phrase(ji.OutletName, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(new Phrase("The local authority?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(tb3);
                    tb62.AddCell(new Phrase("Company name and address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(new Phrase("The holder of an environmental permit?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // OutletWasteCode both decides this box and is printed under the
                    // registration-number label. A non-empty code marks the permit-holder row with
                    // X; otherwise it stays blank.
                    if (!string.IsNullOrEmpty(ji.OutletWasteCode))
                    {
                        tb62.AddCell(tb33);
                    }
                    else
                    {
                        tb62.AddCell(tb3);
                    }
                    tb62.AddCell(new Phrase(ji.OutletAddressLine1, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(new Phrase("Registered waste exemption?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(tb3);
                    tb62.AddCell(new Phrase(ji.OutletAddressLine2, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(new Phrase("A registered waste carrier, broker or dealer?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb62.AddCell(tb3);

                    // The two trailing blank cells complete tb63's four-column row, where section
                    // B placed the SIC code.
                    tb63.AddCell(new Phrase("Postcode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb63.AddCell(new Phrase(ji.OutletAddressPostcode, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb63.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb63.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb64.AddCell(new Phrase(StringRepeat(".", 99), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb64.AddCell(new Phrase("Permit/Exemption/Carrier/Broker/Dealer registration number", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb64.DefaultCell.Padding = 0;
                    tb64.AddCell(tb63);
                    tb64.DefaultCell.Padding = 3;
                    tb64.AddCell(new Phrase(ji.OutletWasteCode, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    tb65.AddCell(new Phrase("Transferee's signature:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb65.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb65.AddCell(new Phrase("Date:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb65.AddCell(new Phrase(ji.Date, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb65.AddCell(new Phrase("Name:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    tb65.AddCell(new Phrase(StringRepeat(".", 48), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    tb65.AddCell(new Phrase("Representing:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // The outlet name is printed at 7pt in this quarter-width cell, without the
                    // length cut that section B applies.
                    tb65.AddCell(new Phrase(ji.OutletName, FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));

                    tb6.AddCell(tb61);
                    tb6.AddCell(tb62);
                    tb6.AddCell(tb64);
                    tb6.AddCell(tb65);

                    // Each ticket ends after section D. Without an explicit page break, the next
                    // item's header follows directly in the document flow.
                    PDFDocument.Add(tb6);
                    
                }              
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                // The bare throw passes the original exception up with its stack trace.
                // GeneratePDF is then left before PDFDocument.Close runs, and no stream is
                // returned.
                throw;
            }           
        }
        /// <summary>
        /// Inserts count copies of value into an empty builder. For example, StringRepeat(".", 3)
        /// returns "...". A count of 0 gives an empty string, and a negative count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string StringRepeat(string value, int count)
        {
            return new System.Text.StringBuilder().Insert(0, value, count).ToString();
        }
    }    
}
