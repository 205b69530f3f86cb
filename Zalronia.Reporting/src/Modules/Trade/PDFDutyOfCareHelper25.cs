/*
 * Builds a multi-page PDF in memory for a list of duty-of-care items, with iTextSharp writing into
 * a MemoryStream that GeneratePDF rewinds and returns. GeneratePDF first stores the sender in the
 * thread-static Sender field and opens the document. GenerateReportData then emits three pages per
 * item in a fixed order: a cover letter, the transfer note built from nested tables, and a list of
 * external tipping sites. Each page starts with AddBasicPageHeader, which places the sender's
 * header image at a fixed spot. The nested itsEvents handler draws an orange rule and three footer
 * lines on every finished page. Both header and footer read Sender, so it must be set before any
 * content is added or any page ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using FenbeNia;
using FenbeNia.Modules.DutyOfCare;
using static FenbeNia.Modules.DutyOfCare.DutyofCareHelper;
using FenbeNia.Modules.Trade;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Document = iTextSharp.text.Document;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// Writes through PDFDocument, DocumentMemoryStream and ReportTitle from PDFBase. Each
    /// constructor wires those to a fresh document, stream and writer, so each instance builds its
    /// own PDF stream.
    /// </summary>
    public class PDFDutyOfCareHelper25 : PDFBase
    {
        /// <summary>
        /// Static per thread, because the nested itsEvents footer reads it through the type with no
        /// reference to this instance. Packs built at once on different threads each keep their own.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Binds PDFDocument to DocumentMemoryStream. Only the constructors touch it: they attach
        /// the footer events and set whether closing the document also closes the stream.
        /// </summary>
        PdfWriter pdfWrite;

        public PDFDutyOfCareHelper25()
        {

            // A4 is 595 by 842 points. Margins are left 50, right 50, top 20 and bottom 60. The
            // 60-point bottom margin keeps flowing text above the footer, whose orange rule is
            // drawn at y 55 and whose text bands sit between y 20 and y 50.
            PDFDocument = new Document(PageSize.A4, 50, 50, 20, 60);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance must come after the Document and stream exist and before Open. From then
            // on the writer receives everything added to PDFDocument.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Each instance gets its own itsEvents, so every finished page of this document
            // receives the footer.
            pdfWrite.PageEvent = new itsEvents();
            // Leaving the MemoryStream open after PDFDocument.Close is what lets GeneratePDF
            // rewind it and hand back the finished bytes.
            pdfWrite.CloseStream = false;
        }
        
        /// <summary>
        /// Constructor that maintains the writer stream upon closure.
        /// </summary>
        public PDFDutyOfCareHelper25(bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, 50, 50, 20, 60);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // The argument goes straight into CloseStream. False keeps the stream open, as the
            // parameterless constructor does. True lets PDFDocument.Close close
            // DocumentMemoryStream; setting Position in GeneratePDF then throws, the empty catch
            // swallows it, and a closed stream is returned.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Produces the whole PDF in one call, in the order: set Sender, open, add content, close,
        /// rewind. Close flushes the last page, which also raises OnEndPage so that page gets its
        /// footer too. Returns the instance's own DocumentMemoryStream, positioned at 0 when it is
        /// still open.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFDutyofcareItem> reportItems, CompanyInformation sender)
        {
            ReportTitle = reportTitle;
            // Must be assigned before Open and before any content. AddBasicPageHeader, the cover
            // letter address, the carrier block and the footer events all read this thread-static
            // field.
            Sender = sender;
            PDFDocument.Open();

            GenerateReportData(reportItems);

            //Close here
            PDFDocument.Close();

            //Rewind stream
            try
            {
                // Rewinding makes a reader start at the first byte rather than at the end, where
                // the writer left off. The catch only matters when Close has already closed the
                // stream (see the bool constructor).
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            //Return stream
            return DocumentMemoryStream;
        }


        /// <summary>
        /// Lays out three pages per item, in list order, so n items give 3n pages. NewPage after
        /// the cover letter and after the transfer note starts the next part on a fresh page. The
        /// last NewPage makes the next item's cover letter begin on its own page.
        /// </summary>
        private void GenerateReportData(List<PDFDutyofcareItem> _reportItems)
        {
            foreach (PDFDutyofcareItem item in _reportItems)
            {
                AddPage1_CoverLetter();
                // New margins take effect from the next page. The first cover letter keeps its
                // 50-point sides, while the transfer note and site list use 20-point sides that
                // match the footer rule drawn from x 20 to x 570. Nothing sets the margins back,
                // so cover letters for later items also get 20-point sides.
                PDFDocument.SetMargins(20, 20, 20, 60);
                PDFDocument.NewPage();
                AddPage2_DoC(item);
                PDFDocument.NewPage();
                AddPage3_ExtDisposals();
                PDFDocument.NewPage();
            }
        }
        
        /// <summary>
        /// Fills the first page with a centred underlined title, fixed letter text, two numbered
        /// action steps and the return postal address taken from Sender.
        /// </summary>
        private void AddPage1_CoverLetter()
        {
            AddBasicPageHeader();

            Font boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
            Font boldRedFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.RED);
            Font normalFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK);
            // The header image is placed absolutely and takes no room in the text flow. These four
            // blank lines push the first heading down below it.
            PDFDocument.Add(new Paragraph(Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine));


            Chunk chk = new Chunk("Annual Waste Transfer Note (Duty of Care) Renewal", boldFont);
            // Underline is 1 point thick, drawn 2 points below the baseline.
            chk.SetUnderline(1.0f, -2);
            PDFDocument.Add(GetParagraphFromChunk(chk, Element.ALIGN_CENTER));

            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Dear Customer,", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Please find enclosed your 'Annual Waste Transfer Note - Duty of Care' which shows your anticipated waste movements for the period 1st February to end of January the following year.", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Please be aware that this is not a contract, it is a legal document that must be completed as required under the Waste (England & Wales) Regulations 2011 and Environmental Protection Act 1990. The Act places a duty of care on anyone who imports, produces, carries, keeps, treats or disposes of waste.Waste Transfer Notes provide a trail of responsibility  from when the waste is produced until it is recycled or disposed.", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Chunk(Environment.NewLine));

            chk = new Chunk("ACTION REQUIRED BY YOU IMMEDIATELY", boldRedFont);
            chk.SetUnderline(1.0f, -2);
            PDFDocument.Add(GetParagraphFromChunk(chk, Element.ALIGN_CENTER));

            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("1. Add/check your Standard Industrial Classification (SIC) Code 2007", boldFont));
            PDFDocument.Add(new Paragraph("Insert/check your 'SIC Code 2007' located underneath your address on the 'Annual Waste Transfer Note- Duty of Care'.  PLEASE NOTE you must be using the 2007 SIC code and NOT the 2003 SIC code.  If you are a limited company you can visit Companies House website for your SIC Code information. For non-limited companies information about SIC Codes can be obtained from the Office for National Statistics (ONS). ", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("2. Check & Sign", boldFont));
            PDFDocument.Add(new Paragraph("Please check the details listed on the enclosed 'Annual Waste Transfer Note - Duty of Care' are accurate then sign the document and return the signed copy using one of the following methods:", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Email: tradedoc@greenvale-waste.example" , normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Post: Attention of Trade Waste (DOC)", normalFont));
            // Each Sender address field gets its own indented line. String concatenation treats
            // null as empty, so an empty or null field still prints a line holding only the indent
            // spaces.
            PDFDocument.Add(new Paragraph("         " + Sender.Name, normalFont));
            PDFDocument.Add(new Paragraph("         " + Sender.Address1, normalFont));
            PDFDocument.Add(new Paragraph("         " + Sender.Address2, normalFont));
            PDFDocument.Add(new Paragraph("         " + Sender.Address3, normalFont));
            PDFDocument.Add(new Paragraph("         " + Sender.Town, normalFont));
            PDFDocument.Add(new Paragraph("         " + Sender.Postcode, normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("PLEASE NOTE: it is your responsibility to keep a copy for your records. If Greenvale Waste can be of any further assistance then please do not hesitate to contact us using the details given above.", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Best Regards,", normalFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Paragraph("Duty of Care Team", normalFont));

    }

        /// <summary>
        /// Builds one item's transfer note as a single three-column table, with relative widths
        /// 150:15:150 and the narrow middle column as a gutter. The first and last rows hold a left
        /// block, a blank gutter cell and a right block. Each middle row is one cell spanning all
        /// three columns.
        /// </summary>
        private void AddPage2_DoC(PDFDutyofcareItem item)
        {
            AddBasicPageHeader();
            
            Font normalFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
            Font boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
            // A 2-point font used for " " phrases, giving a thin gap between each section heading
            // and its bordered box.
            Font spacerFont = FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK);

            // Add Heading title
            PDFDocument.Add(new Phrase(@"ANNUAL WASTE TRANSFER NOTE - DUTY OF CARE", boldFont));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(new Chunk(Environment.NewLine));

            //Create main table 
            PdfPTable mainTable = new PdfPTable(3);
            mainTable.WidthPercentage = 100;
            // Relative widths total 315, so each side column takes about 47.6% of the width and
            // the gutter about 4.8%.
            mainTable.SetWidths(new float[] { 150, 15, 150});
            // Cells added by string or phrase, such as the gutter cells, use these borderless,
            // unpadded defaults.
            mainTable.DefaultCell.Padding = 0;
            mainTable.DefaultCell.BorderWidth = 0;
            mainTable.DefaultCell.Padding = 0;
            
            //Cell 1  - Address block
            PdfPCell cell1 = new PdfPCell();
            cell1.BorderWidth = 0;
            cell1.Padding = 0;
            cell1.AddElement(new Phrase("Invoice Address", boldFont));
            cell1.AddElement(new Phrase(" ", spacerFont));
            
            // CreateTable returns a one-cell bordered box; here it frames the invoice address.
            PdfPTable prodTable = CreateTable();
            // The invoice text ends with three extra line breaks where the service address text
            // has a blank line and the SIC code line. This keeps the two boxes close in height.
            prodTable.AddCell(new Phrase($"{item.InvoiceAddress.Name}\r{item.InvoiceAddress.Address1}\r{item.InvoiceAddress.Address2}\r{item.InvoiceAddress.Address3}\r{item.InvoiceAddress.Address4}\r\n{item.InvoiceAddress.Address5}\r\n{item.InvoiceAddress.Postcode}\r\n\r\n\r\n", normalFont));
            cell1.AddElement(prodTable);
            //End cell1

            //Cell2  - SIC code block
            PdfPCell cell2 = new PdfPCell();
            cell2.BorderWidth = 0;
            cell2.Padding = 0;
            cell2.AddElement(new Phrase("Service Address", boldFont));
            cell2.AddElement(new Phrase(" ", spacerFont));

            PdfPTable sicTable = CreateTable();
            sicTable.AddCell(new Phrase
                (
                    $"{item.ServiceAddress.Name}\r{item.ServiceAddress.Address1}\r{item.ServiceAddress.Address2}\r{item.ServiceAddress.Address3}\r{item.ServiceAddress.Address4}\r\n{item.ServiceAddress.Address5}\r\n{item.ServiceAddress.Postcode}\r\n\r\nSic Code: {item.ServiceAddress.SicCode}"
                    , normalFont));

            cell2.AddElement(sicTable);
            //end sic cell

            //Add the address cells to the main table
            mainTable.AddCell(cell1);
            // Blank gutter cell. Together, these three AddCell calls complete the first row.
            mainTable.AddCell(" ");
            mainTable.AddCell(cell2);
            
            //Cell 3 - Period of Transfer 
            PdfPCell cell1R2 = new PdfPCell();
            // Colspan 3 makes this block fill a whole row of the main table.
            cell1R2.Colspan = 3;
            cell1R2.BorderWidth = 0;
            cell1R2.Padding = 0;
            cell1R2.AddElement(new Phrase(" ", normalFont));
            cell1R2.AddElement(new Phrase("Period of Transfer", boldFont));
            cell1R2.AddElement(new Phrase(" ", spacerFont));

            PdfPTable cell1R2_Table = new PdfPTable(3);
            cell1R2_Table.WidthPercentage =100;
            // Three equal columns hold the dates, contract number and document ID.
            cell1R2_Table.SetWidths(new float[] { 10, 10, 10 });
            cell1R2_Table.DefaultCell.BorderWidth = 1;
            cell1R2_Table.DefaultCell.BorderColor = BaseColor.BLACK;
            cell1R2_Table.DefaultCell.Padding = 0;

            PdfPCell cell1R2_Table1 = new PdfPCell();
            cell1R2_Table1.Padding = 7;
            cell1R2_Table1.PaddingTop = 3;
            cell1R2_Table1.BorderWidth = 1;
            // The three cells drop their inner borders: right on this one, both sides on the
            // middle one, left on the last. The row therefore draws as one outer box with left,
            // centred and right aligned text inside.
            cell1R2_Table1.BorderWidthRight = 0;
            cell1R2_Table1.BorderColor = BaseColor.BLACK;
            // ToShortDateString follows the current thread culture, so the date format depends on
            // where the report is generated.
            cell1R2_Table1.AddElement(GetParagraphFromChunk(new Chunk($@"From: {item.FromDate.ToShortDateString()} - {item.ToDate.ToShortDateString()}", normalFont), Element.ALIGN_LEFT));
            cell1R2_Table.AddCell(cell1R2_Table1);

            PdfPCell cell1R2_Table2 = new PdfPCell();
            cell1R2_Table2.Padding = 7;
            cell1R2_Table2.PaddingTop = 3;
            cell1R2_Table2.BorderWidth = 1;
            cell1R2_Table2.BorderWidthRight = 0;
            cell1R2_Table2.BorderWidthLeft = 0;
            cell1R2_Table2.BorderColor = BaseColor.BLACK;

            cell1R2_Table2.AddElement(GetParagraphFromChunk(new Chunk($@"Contract No: {item.ContractNo}", normalFont), Element.ALIGN_CENTER));
            cell1R2_Table.AddCell(cell1R2_Table2);

            PdfPCell cell1R2_Table3 = new PdfPCell();
            cell1R2_Table3.Padding = 7;
            cell1R2_Table3.PaddingTop = 3;
            cell1R2_Table3.BorderWidth = 1;
            cell1R2_Table3.BorderWidthLeft = 0;
            cell1R2_Table3.BorderColor = BaseColor.BLACK;
            cell1R2_Table3.AddElement(GetParagraphFromChunk(new Chunk($@"Doc ID: {item.DocRef}", normalFont), Element.ALIGN_RIGHT));
            cell1R2_Table.AddCell(cell1R2_Table3);


            cell1R2.AddElement(cell1R2_Table);

            mainTable.AddCell(cell1R2);
            //END CELL

            //Cell 3 - - SERVICE DELIVERED
            PdfPCell cell1R4 = new PdfPCell();
            cell1R4.Colspan = 3;
            cell1R4.BorderWidth = 0;
            cell1R4.Padding = 0;
            cell1R4.AddElement(new Phrase(" ", normalFont));
            cell1R4.AddElement(new Phrase("Service Details", boldFont));
            cell1R4.AddElement(new Phrase(" ", spacerFont));

            PdfPTable cell1R4_Table = CreateTable();
            List<string> stringItems = new List<string>();
            // Builds one line per product, joined with line breaks into a single bordered cell.
            // With no products, String.Join returns an empty string and the box prints empty.
            foreach (var product in item.Products)
            {
                stringItems.Add($@"No. Of Bins {product.Quantity} X {product.Name} - {product.WasteTypeDescription} EWC Code:- {product.EWCCode} Frequency:- {product.FrequencyString} Lifts Per Frequency:- {product.VisitsPerFrequency}");
            }
            cell1R4_Table.AddCell(new Phrase(String.Join(Environment.NewLine, stringItems), normalFont));
            cell1R4.AddElement(cell1R4_Table);

            mainTable.AddCell(cell1R4);
            //END CELL

            //Cell 3 - - DISPOSAL LOCATIONS
            PdfPCell cell1R3 = new PdfPCell();
            cell1R3.Colspan = 3;
            cell1R3.BorderWidth = 0;
            cell1R3.Padding = 0;
            cell1R3.AddElement(new Phrase(" ", normalFont));
            cell1R3.AddElement(new Phrase("Disposal Locations", boldFont));
            cell1R3.AddElement(new Phrase(" ", spacerFont));

            PdfPTable cell1R3_Table = CreateTable();
            
            // Two parallel lists: entry i of address belongs with entry i of siteLicense. Both
            // must be filled in the same order and to the same count.
            List<Chunk> address = new List<Chunk>();
            List<Chunk> siteLicense = new List<Chunk>();
            Chunk addressLabel = new Chunk("Address:- ", boldFont);
            Chunk siteLabel = new Chunk("Site Licence:- ", boldFont);

            address.Add(new Chunk($@"Greenvale Waste North transfer station, 1 Sample Street, Northton, Sampleshire, AB1 1AA ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/JB3739AY)", normalFont));
            address.Add(new Chunk($@"Greenvale Waste East yard, 2 Example Road, Eastford, AB2 2BB ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/LB3337RM)", normalFont));
            address.Add(new Chunk($@"Greenvale Waste Yard, 3 Demo Lane, Southbury, Sampleshire AB3 3CC ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/AB3804UY)", normalFont));
            address.Add(new Chunk($@"Greenvale Waste West Yard, 4 Placeholder Way, Westville, AB4 4DD ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/WP3693FF)", normalFont));

            var loc = new Phrase();
            // The separator goes before every entry except the first, so four sites give three
            // breaks and no blank line at the end of the box. The same label chunks are added on
            // every pass.
            for (int i = 0; i < address.Count; i++)
            {
                if(i != 0)
                {
                    loc.Add(new Chunk(Environment.NewLine, loc.Font));
                }
                loc.Add(addressLabel);
                loc.Add(address[i]);
                loc.Add(siteLabel);
                loc.Add(siteLicense[i]);
            }

            // The whole list goes into one bordered cell as a single phrase.
            cell1R3_Table.AddCell(loc);
            cell1R3.AddElement(cell1R3_Table);

            mainTable.AddCell(cell1R3);
            //END CELL
            

            //Cell 5 - Producer OR CARRIER
            PdfPCell cell1R5 = new PdfPCell();
            cell1R5.Colspan = 3;
            cell1R5.BorderWidth = 0;
            cell1R5.Padding = 0;
            cell1R5.AddElement(new Phrase(" ", normalFont));
            cell1R5.AddElement(new Phrase("Person Collecting The Waste In The Capacity Of A Registered Carrier", boldFont));
            cell1R5.AddElement(new Phrase(" ", spacerFont));

            PdfPTable cell1R5_Table = new PdfPTable(2);
            cell1R5_Table.WidthPercentage = 100;
            cell1R5_Table.SetWidths(new float[] { 10, 10 });
            cell1R5_Table.DefaultCell.BorderWidth = 1;
            cell1R5_Table.DefaultCell.BorderColor = BaseColor.BLACK;
            cell1R5_Table.DefaultCell.Padding = 0;
            
            // One flag picks the source of both carrier name and registration number, so they
            // always come from the same party. That is the supplier when its name has non-blank
            // text; otherwise it is the fixed carrier name and the sender's waste carrier number.
            bool hasSupplier = !string.IsNullOrWhiteSpace(item.SupplierDetails.Name);

            // ROW 1
            PdfPCell r1Table1 = new PdfPCell();
            // Three rows form one outer box. Row 1 spans both columns and has no bottom border.
            // Row 2's two cells keep only their outer left and right borders. Row 3 spans both
            // columns and has no top border.
            r1Table1.Padding = 7;
            r1Table1.PaddingTop = 5;
            r1Table1.PaddingBottom = 0;
            r1Table1.BorderWidth = 1;
            r1Table1.BorderWidthBottom = 0;
            r1Table1.BorderColor = BaseColor.BLACK;
            r1Table1.Colspan = 2;
            Phrase r1Table1P = new Phrase();
            r1Table1P.Add(new Chunk("Waste Carrier Name: ", boldFont));
            r1Table1P.Add(new Chunk(hasSupplier ? item.SupplierDetails.Name : "Greenvale Waste (Plant) LTD", normalFont));
            r1Table1.AddElement(r1Table1P);
            cell1R5_Table.AddCell(r1Table1);
            //END ROW 1

            // ROW 2
            PdfPCell r2Table1 = new PdfPCell();
            r2Table1.Padding = 7;
            r2Table1.PaddingTop = 0;
            r2Table1.PaddingBottom = 0;
            r2Table1.BorderWidth = 0;
            r2Table1.BorderWidthLeft = 1;
            r2Table1.BorderColor = BaseColor.BLACK;
            Phrase r2Table1P = new Phrase();
            r2Table1P.Add(new Chunk("Waste Carrier Registration No: ", boldFont));
            r2Table1P.Add(new Chunk(hasSupplier ? item.SupplierDetails.WCL : Sender.WasteCarrierNo, normalFont));
            r2Table1.AddElement(r2Table1P);
            cell1R5_Table.AddCell(r2Table1);


            PdfPCell r2Table2 = new PdfPCell();
            r2Table2.Padding = 7;
            r2Table2.PaddingTop = 0;
            r2Table2.PaddingBottom = 0;
            r2Table2.BorderWidth = 0;
            r2Table2.BorderWidthRight = 1;
            r2Table2.BorderColor = BaseColor.BLACK;
            Phrase r2Table2P = new Phrase();
            r2Table2P.Add(new Chunk("Issuing Authority: ", boldFont));
            r2Table2P.Add(new Chunk("Environment Agency", normalFont));
            r2Table2.AddElement(r2Table2P);
            cell1R5_Table.AddCell(r2Table2);
            //END ROW 2

            // Row 3
            PdfPCell r3Table1 = new PdfPCell();
            r3Table1.Padding = 7;
            r3Table1.PaddingTop = 0;
            r3Table1.BorderWidth = 1;
            r3Table1.BorderWidthTop = 0;
            r3Table1.BorderColor = BaseColor.BLACK;
            r3Table1.Colspan = 2;

            // The leading line break puts a blank line between the carrier details and the
            // declaration text inside the same box.
            r3Table1.AddElement(GetParagraphFromChunk(new Chunk( Environment.NewLine +  "I understand and accept all the Terms and Conditions of the hire, as printed and I confirm that I have fulfilled the duty to apply the waste hierarchy as requested by regulations 12 of the Waste Regulations 2011 for (England and Wales)", boldFont), Element.ALIGN_CENTER));
            cell1R5_Table.AddCell(r3Table1);

            
            //END ROW 3

            cell1R5.AddElement(cell1R5_Table);

            mainTable.AddCell(cell1R5);
            //END CELL

           string signSpace = Environment.NewLine +  Environment.NewLine + Environment.NewLine;

            //Cell 2 - Carrier 
            PdfPCell cell2R4 = new PdfPCell();
            cell2R4.BorderWidth = 0;
            cell2R4.Padding = 0;
            cell2R4.AddElement(new Phrase(" ", normalFont));
            cell2R4.AddElement(new Phrase("Carrier Information", boldFont));
            cell2R4.AddElement(new Phrase(" ", spacerFont));

            // Two-column label/value grid with relative widths 35:55. Cells are added in pairs,
            // and a row prints once both of its cells are in.
            PdfPTable cell2R4_Table = new PdfPTable(2);
            cell2R4_Table.WidthPercentage = 100;
            cell2R4_Table.SetWidths(new float[] { 35, 55 });

            cell2R4_Table.DefaultCell.Padding = 0;
            cell2R4_Table.DefaultCell.BorderWidth = 0;
            cell2R4_Table.DefaultCell.Padding = 0;


            // The eight line breaks make this label cell tall enough to leave room for a signature
            // in the next column.
            cell2R4_Table.AddCell(new Phrase("Signature"+ signSpace + signSpace + Environment.NewLine + Environment.NewLine, boldFont));

              
            var signImage = TransalateImageUrlToImage(Sender.ImgSignatureUrl);
            // The blank cell used when no signature image comes back keeps the cell count even.
            // Without it, every following label would shift into the value column.
            if (signImage != null)
            {
                // ScaleAbsolute forces 110 by 50 points, whatever the image's own aspect ratio.
                signImage.ScaleAbsolute(110, 50);
                PdfPCell signatureCell = new PdfPCell(signImage);
                signatureCell.BorderWidth = 0;
                signatureCell.Padding = 0;
                cell2R4_Table.AddCell(signatureCell);
            }
            else
            {
                cell2R4_Table.AddCell(" ");
            }

            // Three fixed label/value pairs for the carrier's signatory. The signSpace after two
            // of the values leaves a gap before the next pair.
            Phrase P1 = new Phrase("Full Name (Print)", boldFont);
            Phrase P2 = new Phrase("ALEX SAMPLE" + signSpace, normalFont);
            Phrase P3 = new Phrase("Position", boldFont);
            Phrase P4 = new Phrase("Business Manager Trade Waste" + signSpace, normalFont);
            Phrase P5 = new Phrase("Representing", boldFont);
            Phrase P6 = new Phrase("Greenvale Waste" + Environment.NewLine, normalFont);
      
            cell2R4_Table.AddCell(P1);
            cell2R4_Table.AddCell(P2);
            cell2R4_Table.AddCell(P3);
            cell2R4_Table.AddCell(P4);
            cell2R4_Table.AddCell(P5);
            cell2R4_Table.AddCell(P6);

            // The inner grid has no borders, so wrapping it in a CreateTable box gives the block
            // one outer frame.
            PdfPTable cell2R4_1_Table = CreateTable();
            cell2R4_1_Table.AddCell(cell2R4_Table);
            cell2R4.AddElement(cell2R4_1_Table);
            //END CELL

            //Cell 3 - Customer Declaration
            PdfPCell cell3R4 = new PdfPCell();
            cell3R4.BorderWidth = 0;
            cell3R4.Padding = 0;
            cell3R4.AddElement(new Phrase(" ", normalFont));
            cell3R4.AddElement(new Phrase("Customer Declaration", boldFont));
            cell3R4.AddElement(new Phrase(" ", spacerFont));

            PdfPTable cell3R4_Table = new PdfPTable(2);
            cell3R4_Table.WidthPercentage = 100;
            // Widths 5:15 give the tick-box column a quarter of the block and the signing column
            // three quarters.
            cell3R4_Table.SetWidths(new float[] { 5, 15 });

            cell3R4_Table.DefaultCell.BorderWidth = 1;
            cell3R4_Table.DefaultCell.BorderColor = BaseColor.BLACK;
            cell3R4_Table.DefaultCell.Padding = 0;

            PdfPCell cell3R4_01 = new PdfPCell();
            // This cell drops its right border and cell3R4_03 drops its left, so the two read as
            // one box.
            cell3R4_01.BorderWidthRight = 0;
            cell3R4_01.Padding = 7;
            cell3R4_01.PaddingTop = 3;
            cell3R4_01.VerticalAlignment = Element.ALIGN_MIDDLE;

            Phrase P7 = new Phrase();
            P7.Add(new Chunk("(Tick Box)" + Environment.NewLine, normalFont));
            P7.Add(new Chunk("Producer", boldFont));
            cell3R4_01.AddElement(P7);
            cell3R4_01.AddElement(new Phrase(" ", spacerFont));

            // A one-cell bordered table holding a blank is the empty box the customer ticks.
            PdfPTable cell3R4_02 = CreateTable();
            cell3R4_02.AddCell(" ");
            cell3R4_01.AddElement(cell3R4_02);


            Paragraph pContainer = new Paragraph();
            // Leading is 1 point plus 0.94 times the font size, which sets how far apart the blank
            // signing lines fall.
            pContainer.SetLeading(1.0f, 0.94f);
            pContainer.Add(new Chunk("Signature" + signSpace + signSpace + Environment.NewLine, boldFont));
            pContainer.Add(new Chunk("Full Name (Print)" + signSpace, boldFont));
            pContainer.Add(new Chunk("Position" + signSpace, boldFont));
            pContainer.Add(new Chunk("Representing" + Environment.NewLine, boldFont));

            PdfPCell cell3R4_03 = new PdfPCell();
            cell3R4_03.BorderWidthLeft = 0;
            cell3R4_03.Padding = 7;
            cell3R4_03.AddElement(pContainer);

            cell3R4_Table.AddCell(cell3R4_01);
            cell3R4_Table.AddCell(cell3R4_03);
            cell3R4.AddElement(cell3R4_Table);
            //END CELL

            //Add the cells to  the table
            mainTable.AddCell(cell2R4);
            mainTable.AddCell(" ");
            mainTable.AddCell(cell3R4);

            //Add the table to the pdf
            PDFDocument.Add(mainTable);
            //END 
            
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(GetParagraphFromChunk(new Chunk("The above legislation requires you, as a waste producer, to establish a controlled waste transfer note for the waste you consign to us. Please sign & return copy/copies to the address below.", normalFont), Element.ALIGN_CENTER));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(GetParagraphFromChunk(new Chunk("FAILURE TO DO THIS WILL MEAN THAT LEGALLY WE WILL NOT BE ABLE TO RECEIVE YOUR WASTE.", boldFont), Element.ALIGN_CENTER));
            PDFDocument.Add(new Chunk(Environment.NewLine));
            PDFDocument.Add(GetParagraphFromChunk(new Chunk("Email to: tradedoc@greenvale-waste.example", boldFont), Element.ALIGN_CENTER));
        }


        /// <summary>
        /// Builds the third page: a centred underlined heading, then a borderless list of external
        /// sites with their licence numbers.
        /// </summary>
        private void AddPage3_ExtDisposals()
        {
            AddBasicPageHeader();

            Font boldBigFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
            Font normalFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
            Font boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
            Font spacerFont = FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK);

            // Three blank lines push the heading below the absolutely placed header image.
            PDFDocument.Add(new Paragraph(Environment.NewLine + Environment.NewLine + Environment.NewLine));
            Chunk heading = new Chunk("Secondary External Tipping Facilities", boldBigFont);
            heading.SetUnderline(1.0f, -2);
            PDFDocument.Add(GetParagraphFromChunk(heading, Element.ALIGN_CENTER));
            PDFDocument.Add(new Chunk(Environment.NewLine));

            PdfPTable cell3R3_Table = CreateTable();

            // Overrides CreateTable's 1-point default border, so the list prints without a frame.
            cell3R3_Table.DefaultCell.BorderWidth = 0;

            List<Chunk> address = new List<Chunk>();
            List<Chunk> siteLicense = new List<Chunk>();
            Chunk addressLabel = new Chunk("Address:- ", boldFont);
            Chunk siteLabel = new Chunk("Site Licence:- ", boldFont);

            address.Add(new Chunk($@"Suez, SERC, Severn Road, Hallen, South Glos, BS10 7SP ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/ZP3937KL)", normalFont));
            address.Add(new Chunk($@"New Earth Solutions, Kings Western Lane, Avonmouth, BS11 9FG ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/EP3590SJ)", normalFont));
            address.Add(new Chunk($@"Geneco, Avonmouth CHP Facility, King Weston Lane, Avonmouth BS11 0YS ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/PP3734LK)", normalFont));
            address.Add(new Chunk($@"Biffa Waste Management, Unit 7 Trading Estate, St Andrews Road, Avonmouth BS11 9HW ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/ZP3194VJ)", normalFont));
            address.Add(new Chunk($@"Thamesdown Recycling, Kingshill Recycling Centre, Swindon, SN6 6JR ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/AP3699EP)", normalFont));
            address.Add(new Chunk($@"Public Power Solution, Waterside Park, Darby Close, Swindon, SN2 2PN ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/KP3191EK)", normalFont));
            address.Add(new Chunk($@"Suez, Bristol Resource Recovery Park, Merebank Road, King Weston Lane, Avonmouth, Bristol, BS11 8AQ ", normalFont));
            siteLicense.Add(new Chunk($@"(EPR/DP3236HH)", normalFont));

            var loc = new Phrase();
            // Uses the same pairing as the disposal list on the transfer note, but with a double
            // break, so a blank line separates each site. Seven sites give six separators.
            for (int i = 0; i < address.Count; i++)
            {
                if (i != 0)
                {
                    loc.Add(new Chunk(Environment.NewLine + Environment.NewLine, loc.Font));
                }
                loc.Add(addressLabel);
                loc.Add(address[i]);
                loc.Add(siteLabel);
                loc.Add(siteLicense[i]);
            }

            cell3R3_Table.AddCell(loc);
            // The table is added straight to the document, so it flows below the heading within
            // the page margins.
            PDFDocument.Add(cell3R3_Table);
        }
        

        /// <summary>
        /// Wraps a chunk in a paragraph and sets its alignment. A null alignment becomes 0, which
        /// is Element.ALIGN_LEFT.
        /// </summary>
        private Paragraph GetParagraphFromChunk(Chunk chunk, int? alignment)
        {
            var paragraph = new Paragraph(chunk);
            paragraph.Alignment = alignment ?? 0;
            return paragraph;
        }

        /// <summary>
        /// Adds the sender's header image at a fixed spot. It is public, but it reads Sender, so
        /// that field must already be set. When no image comes back nothing is added, and the page
        /// starts with its blank spacer lines.
        /// </summary>
        public void AddBasicPageHeader()
        {
            var headerImage = TransalateImageUrlToImage(Sender.ImgDoCHeader);
            if (headerImage != null)
            {
                // Position is the image's lower-left corner; x 380 of 595 and y 790 of 842 put it
                // at the top right of A4. ScaleToFit keeps the aspect ratio while fitting within
                // 200 by 65 points.
                headerImage.SetAbsolutePosition(380f, 790f);
                headerImage.ScaleToFit(200f, 65f);
                AddImageBlock(headerImage);
            }
        }

                
        private void AddImageBlock(Image img)
        {
            PDFDocument.Add(img);
        }
        
        /// <summary>
        /// Returns a one-column, full-width table whose default cell has a 1-point black border and
        /// 7-point padding. It serves throughout as a frame around a block of content.
        /// </summary>
        private PdfPTable CreateTable()
        {
            PdfPTable subTable = new PdfPTable(1);
            subTable.DefaultCell.Padding = 7;
            subTable.SetWidths(new float[] { 100 });
            subTable.WidthPercentage = 100;
            subTable.DefaultCell.BorderWidth = 1;
            subTable.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;
            return subTable;
        }


        /// <summary>
        /// Page event handler with no reference to the helper instance, so it reads footer data
        /// from the thread-static Sender. That works because the events run during NewPage and
        /// Close, called from GeneratePDF on the same thread.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Nothing is drawn at page start; all footer drawing happens in OnEndPage.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            
            /// <summary>
            /// Runs as each page is finished, including the last one on Close. It draws directly
            /// onto the page, in the space below the 60-point bottom margin.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                Font normalFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                Font boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
                Font orangeFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.ORANGE);

                PdfContentByte cb = writer.DirectContent;
                // SaveState and RestoreState keep the orange stroke and line width from affecting
                // anything drawn later on the direct content.
                cb.SaveState();
                cb.SetLineWidth(.5f);  //set line width
                cb.SetColorStroke(BaseColor.ORANGE); //set color
                cb.MoveTo(20, 55); //draw line from
                cb.LineTo(570, 55);//to
                cb.Stroke();//draw it
                cb.RestoreState();

                // Each footer line has its own ColumnText in a 10-point band: y 40 to 50, then 30
                // to 40, then 20 to 30, all from x 30 to 575, centred with leading 10. A new
                // ColumnText is made for each band after Go has consumed the previous text.
                ColumnText ct = new ColumnText(writer.DirectContent);
                //Set first footer
                Phrase footer2 = new Phrase("Greenvale Waste Solutions, Sample Transfer Station, 5 Example Road, Southbury, Sampleshire AB3 3CC", boldFont);
                ct.SetSimpleColumn(footer2, 30, 40, 575, 50, 10, Element.ALIGN_CENTER);
                ct.Go();


                ct = new ColumnText(writer.DirectContent);

                Chunk chn1 = new Chunk("Tel: " + PDFDutyOfCareHelper25.Sender.Telephone, boldFont);
                Chunk chn2 = new Chunk("Email: " + PDFDutyOfCareHelper25.Sender.Email, boldFont);
                Chunk chn3 = new Chunk("Web: " + PDFDutyOfCareHelper25.Sender.Website, boldFont);
                // The orange separator chunk is added twice, between the three contact items.
                Chunk split = new Chunk(" | ", orangeFont);

                Phrase footerTel = new Phrase();
                footerTel.Add(chn1);
                footerTel.Add(split);
                footerTel.Add(chn2);
                footerTel.Add(split);
                footerTel.Add(chn3);

                //Set second footer
                ct.SetSimpleColumn(footerTel, 30, 30, 575, 40, 10, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(writer.DirectContent);
                // Builds the registered office line from Sender's address fields. A null field
                // prints as nothing between its commas.
                Phrase footerText = new Phrase($"Greenvale Waste (Plant) Ltd, Registered Office: {PDFDutyOfCareHelper25.Sender.Address1}, {PDFDutyOfCareHelper25.Sender.Address2}, {PDFDutyOfCareHelper25.Sender.Address3}, {PDFDutyOfCareHelper25.Sender.Town}, {PDFDutyOfCareHelper25.Sender.Postcode} Registered No: {PDFDutyOfCareHelper25.Sender.RegistrationNo}", normalFont);
                ct.SetSimpleColumn(footerText, 30, 20, 575, 30, 10, Element.ALIGN_CENTER);
                ct.Go();
                
            }
        }

    }
}
