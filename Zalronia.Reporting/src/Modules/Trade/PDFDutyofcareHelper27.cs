/*
 * Builds an A4 duty-of-care waste transfer note PDF in memory with iTextSharp, one form per report
 * item, and returns the stream rewound to its start. GeneratePDF stores the sender in a
 * thread-static field, opens the document, lets GenerateReportData add each item's tables, then
 * closes the document. For every item, GenerateMainTable and GenerateMainBottomTable rebuild the
 * shared layout tables and their left and right cells, which GenerateReportData fills and adds to
 * the document. The nested page-event class draws a fixed header and the sender's details at the
 * top of each new page, reading the same static sender, so it has to be set before any page
 * starts.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Trade
{
    public class PDFDutyofcareHelper27 : PDFBase
    {
        /// <summary>
        /// Passes the margins to Document in its left, right, top, bottom order, so the second and
        /// third arguments trade places compared with this signature. CloseStream false keeps the
        /// MemoryStream open after PDFDocument.Close, so GeneratePDF can rewind it and return it.
        /// </summary>
        public PDFDutyofcareHelper27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {            
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            var writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaching the page event here is what makes the header appear on each page the
            // writer starts.
            writer.PageEvent = new itsEvents();
            writer.CloseStream = false;
        }

        /// <summary>
        /// Same as the first constructor except that the caller sets CloseStream: with true the
        /// writer closes the MemoryStream when the document closes, and the Position reset in
        /// GeneratePDF then throws into its empty catch.
        /// </summary>
        public PDFDutyofcareHelper27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            var writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            writer.PageEvent = new itsEvents();
            writer.CloseStream = closeWriterOpen;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem> reportItems, Common.CompanyInformation sender)
        {
            // The title goes into a static on PDFBase and the sender into the thread-static
            // Sender, both before Open, so page-start handling already sees them.
            PDFBase.ReportTitle = reportTitle;
            Sender = sender;
            PDFDocument.Open();
           
            GenerateReportData(reportItems);
            

            PDFDocument.Close();
            try
            {
                // Rewinds so the caller reads from the first byte; setting Position on a
                // MemoryStream already closed by the writer throws ObjectDisposedException, which
                // the empty catch absorbs, and the stream is returned either way.
                DocumentMemoryStream.Position = 0;
            }
            catch { }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Upper layout table of one form and its two content cells; GenerateMainTable replaces all
        /// three at the start of each item, so they only hold the current item's content.
        /// </summary>
        private PdfPTable dtMain = null;
        private PdfPCell cellLeft = null;
        private PdfPCell cellRight = null;

        /// <summary>
        /// Lower layout table and cells, replaced by GenerateMainBottomTable for each item and kept
        /// apart from the upper ones.
        /// </summary>
        private PdfPTable dtMainBottom = null;
        private PdfPCell cellLeftBottom = null;
        private PdfPCell cellRightBottom = null;
        /// <summary>
        /// Thread-static, so each thread has its own value: GeneratePDF and the page event that
        /// reads it run on the same thread, and reports generated at the same time on different
        /// threads do not see each other's sender. The value stays set after generation until
        /// overwritten.
        /// </summary>
        [ThreadStatic]
        public static Common.CompanyInformation Sender;

        /// <summary>
        /// Emits one form per item in list order: the upper two-column block, the waste examples
        /// block, two notice lines, then the lower two-column block. No page break is forced
        /// between items, so the next item continues on the current page and pages break only when
        /// content overflows, each new page firing the header event. An empty list adds no content.
        /// </summary>
        private void GenerateReportData(List<Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem> _reportItems)
        {
            BaseColor darkBlueText = BaseColor.BLACK;

            foreach (var reportItem in _reportItems)
            {
                // Runs before any use of cellLeft or cellRight; without it the first item would
                // find them null and later items would keep adding to tables already added to the
                // document.
                GenerateMainTable();

                #region Billing Address

                cellLeft.AddElement(new Phrase("INVOICE ADDRESS", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing

                {
                    // Only non-empty fields are kept, so blank lines collapse: Name "A", empty
                    // Address1, Address2 "B" and Postcode "C" join to "A\rB\rC", then the whole
                    // string is upper-cased. A null InvoiceAddress throws on the first field
                    // access.
                    List<string> champs = new List<string>();
                    Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem.Address bil = reportItem.InvoiceAddress;
                    if (!String.IsNullOrEmpty(bil.Name)) champs.Add(bil.Name);                    
                    if (!String.IsNullOrEmpty(bil.Address1)) champs.Add(bil.Address1);
                    if (!String.IsNullOrEmpty(bil.Address2)) champs.Add(bil.Address2);
                    if (!String.IsNullOrEmpty(bil.Address3)) champs.Add(bil.Address3);
                    if (!String.IsNullOrEmpty(bil.Address4)) champs.Add(bil.Address4);
                    if (!String.IsNullOrEmpty(bil.Address5)) champs.Add(bil.Address5);
                    if (!String.IsNullOrEmpty(bil.Postcode)) champs.Add(bil.Postcode);

                    string totalString = String.Join("\r", champs.ToArray());
                    Phrase result = new Phrase(totalString.ToUpper(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY));

                    // PaddingTop is set on DefaultCell before AddCell because the default cell's
                    // settings are copied into each cell when it is added.
                    var tableCustomer = this.CreateTable();
                    tableCustomer.DefaultCell.PaddingTop = 5f;
                    tableCustomer.AddCell(result);
                    cellLeft.AddElement(tableCustomer);
                }
                #endregion

                #region Service Address

                cellLeft.AddElement(new Phrase("SERVICE ADDRESS", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing

                {
                    // Same collapsing join as the invoice address, applied to ServiceAddress,
                    // which is read again later for the business type and SIC code.
                    List<string> champs = new List<string>();
                    Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem.Address bil = reportItem.ServiceAddress;
                    if (!String.IsNullOrEmpty(bil.Name)) champs.Add(bil.Name);                    
                    if (!String.IsNullOrEmpty(bil.Address1)) champs.Add(bil.Address1);
                    if (!String.IsNullOrEmpty(bil.Address2)) champs.Add(bil.Address2);
                    if (!String.IsNullOrEmpty(bil.Address3)) champs.Add(bil.Address3);
                    if (!String.IsNullOrEmpty(bil.Address4)) champs.Add(bil.Address4);
                    if (!String.IsNullOrEmpty(bil.Address5)) champs.Add(bil.Address5);
                    if (!String.IsNullOrEmpty(bil.Postcode)) champs.Add(bil.Postcode);


                    string totalString = String.Join("\r", champs.ToArray());
                    Phrase result = new Phrase(totalString.ToUpper(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY));

                    var tableCustomer = this.CreateTable();
                    tableCustomer.DefaultCell.PaddingTop = 5f;
                    tableCustomer.AddCell(result);
                    cellLeft.AddElement(tableCustomer);
                }
                #endregion 
           
                cellLeft.AddElement(new Phrase("REFERENCE", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing

                // The reference box holds only three carriage returns, reserving blank lines to be
                // filled in by hand rather than printing a value.
                PdfPTable tableAddress = this.CreateTable();               
                tableAddress.AddCell(new Phrase("\r\r\r", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellLeft.AddElement(tableAddress);

                cellRight.AddElement(new Phrase("SUMMARY", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing
                #region Services Summary

                PdfPTable tableCrystal = this.CreateTable();
                {
                    Font font = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY);
                    Font fontSmall = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY);

                    // Four columns at relative widths 10:10:8:12, filled with label and value
                    // pairs, so the eight cells below make exactly two full rows; an odd number of
                    // added cells would leave the last row incomplete.
                    PdfPTable summaryTable = CreateTable(new float[] { 10, 10, 8, 12 }, 1, 0, "#fff");
                    summaryTable.AddCell(new Phrase("Date: ", font));
                    // ToShortDateString follows the current thread culture, so the printed date
                    // format depends on where the report runs.
                    summaryTable.AddCell(new Phrase(reportItem.DateGenerated.ToShortDateString(), fontSmall));
                    summaryTable.AddCell(new Phrase("Doc ID: ", font));
                    summaryTable.AddCell(new Phrase(reportItem.DocRef, fontSmall));

                    summaryTable.AddCell(new Phrase("Contract No: ", font));
                    summaryTable.AddCell(new Phrase(reportItem.ContractNo, fontSmall));
                    summaryTable.AddCell(new Phrase("Our Ref: ", font));
                    // Joins the two references with " / "; a null part concatenates as empty, so
                    // AddressRef "A1" with a null ContractRef prints "A1 / ".
                    summaryTable.AddCell(new Phrase((reportItem.AddressRef + " / " + reportItem.ContractRef), fontSmall));


                    tableCrystal.AddCell(summaryTable);
                }
                cellRight.AddElement(tableCrystal);
                #endregion

                cellRight.AddElement(new Phrase("PERIOD OF TRANSFER", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing
                //Period of transfer block
                #region Period Of Transfer

                PdfPTable dutyOfCareTable = this.CreateTable();
                // Both ends of the period are printed in the culture's short date format inside
                // one cell.
                dutyOfCareTable.AddCell(new Phrase(String.Format("FROM: {0} - {1}", reportItem.FromDate.ToShortDateString(), reportItem.ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                #endregion
               
                cellRight.AddElement(dutyOfCareTable);

                // Builds a list of upper-cased FrequencyString values in product order, joined by
                // ", "; a null or empty value still adds its separator, so "weekly", null, "daily"
                // give "WEEKLY, , DAILY", and no products give an empty string after the heading.
                StringBuilder tickList = new StringBuilder();
                bool first = true;
                foreach (var p in reportItem.Products)
                {
                    if (first)
                    {
                        first = false;
                        tickList.Append(!String.IsNullOrEmpty(p.FrequencyString) ? p.FrequencyString.ToUpper() : "");
                    }
                    else
                        tickList.Append(", " + (!String.IsNullOrEmpty(p.FrequencyString) ? p.FrequencyString.ToUpper() : ""));

                }
                //Description of Waste block
                cellRight.AddElement(new Phrase("CONTAINED IN                 LIFTS " + tickList.ToString(), FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing
                PdfPTable description = this.CreateTable();
                // Two cells side by side at 30:20: the left holds every product Name and the right
                // every VisitsPerFrequency, each joined with ", " in the same product order, so
                // the nth name pairs with the nth count, e.g. "A, B" beside "2, 1".
                PdfPTable descriptionTable = PDFBase.CreateTable(new float[] { 30, 20 }, 1, 0,"#fff");

                StringBuilder listofNames = new StringBuilder();
                bool firstname = true;
                foreach (Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem.Product waste in reportItem.Products)
                {
                    if (firstname)
                    {
                        firstname = false;
                        listofNames.Append(waste.Name);
                    }
                    else
                        listofNames.Append(", " + waste.Name);
                }
                descriptionTable.AddCell(new Phrase(listofNames.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                StringBuilder occurrencesCount = new StringBuilder();
                bool firstocc = true;
                foreach (Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem.Product waste in reportItem.Products)
                {
                    if (firstocc)
                    {
                        firstocc = false;
                        occurrencesCount.Append(waste.VisitsPerFrequency);
                    }
                    else
                        occurrencesCount.Append(", " + waste.VisitsPerFrequency);
                }
                descriptionTable.AddCell(new Phrase(occurrencesCount.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                description.AddCell(descriptionTable);
                cellRight.AddElement(description);

                cellRight.AddElement(new Phrase("DESCRIPTION OF WASTE / WASTE CODE (EWC)", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing

                PdfPTable descriptionOfWaste = this.CreateTable();
                // Keeps the waste description box at least 65 points tall even for one short
                // entry; longer text makes the cell grow.
                descriptionOfWaste.DefaultCell.MinimumHeight = 65;
                // Each product adds "WasteType / EWCCode", joined by ", ", so two products give
                // "T1 / C1, T2 / C2".
                StringBuilder wasteEwc = new StringBuilder();
                bool firstwaste = true;
                foreach (Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem.Product waste in reportItem.Products)
                {
                    if (firstwaste)
                    {
                        firstwaste = false;
                        wasteEwc.Append(waste.WasteType + " / " + waste.EWCCode);
                    }
                    else
                        wasteEwc.Append(", " + waste.WasteType + " / " + waste.EWCCode);
                }

                descriptionOfWaste.AddCell(new Phrase(wasteEwc.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                cellRight.AddElement(descriptionOfWaste);

                #region BisableLayout
                // Five cells fill exactly one row of the five-column layout: outer spacer, left
                // content, centre gap, right content, outer spacer, matching the widths 10, 500,
                // 20, 500, 10 set in GenerateMainTable. A different count leaves a row incomplete,
                // and PdfPTable does not render an incomplete row unless it is completed.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");

                #endregion
                PDFDocument.Add(dtMain);



                #region Examples of waste table

                // Three columns with thin spacers around a wide middle cell that carries the whole
                // examples block, the business type table included.
                var exampleslist = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 10, 0, "none");

                var examples = new PdfPCell();
                examples.BorderWidth = 0f;
                examples.Padding = 0;
                examples.AddElement(new Chunk("\nNOTE: EXAMPLES OF WASTE   (can be several) Please Tick" +
                    "            NON HAZARDOUS, NON TOXIC WASTE ONLY", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                examples.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing

                
                // Six columns alternate a label with a narrow empty tick cell, three pairs per
                // row; the fifteen labels and fifteen blanks below make thirty cells, exactly five
                // rows, so each added label needs its blank partner to keep rows complete.
                var wasteExampleTable = PDFBase.CreateTable(new float[] { 33, 5, 33, 5, 33, 5 }, 3, 1, "lightgrey");

                wasteExampleTable.AddCell(new Phrase("PAPER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("WOOD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("WOOL / COTTON", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("CARDBOARD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("METAL", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("LEATHER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("PLASTIC", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("RUBBER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("NYLON", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("BOTTLES / GLASS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("CHINA / CERAMICS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("ELECTRICAL FITTINGS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("CANS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("FOOD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));
                wasteExampleTable.AddCell(new Phrase("OTHER (Specify)", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                wasteExampleTable.AddCell(new Phrase(""));

                examples.AddElement(wasteExampleTable);
                examples.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing
                PdfPTable typeOfBusiness = CreateTable();
                var typeOfBusinessTable = PDFBase.CreateTable(new float[] { 300 }, 1, 0, "#fff");
                // AddressType and SicCode come from the service address; a null value prints only
                // the label text.
                typeOfBusinessTable.AddCell(new Phrase("TYPE OF BUSINESS: " + reportItem.ServiceAddress.AddressType, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                typeOfBusinessTable.AddCell(new Phrase("STANDARD INDUSTRY CODE (SIC): " + reportItem.ServiceAddress.SicCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                typeOfBusiness.AddCell(typeOfBusinessTable);

                examples.AddElement(typeOfBusiness);

               
                
                // These three cells complete the single row of exampleslist, with the examples
                // cell in the wide middle column.
                exampleslist.AddCell("");
                exampleslist.AddCell(examples);              
                exampleslist.AddCell("");
                PDFDocument.Add(exampleslist);

                #endregion
                   


                #region BisableLayout

                // The two notice lines go straight into the document's flow between the examples
                // block and the lower table.
                PDFDocument.Add(new Phrase("\nTHIS FORM MUST BE RETURNED TO THE ADDRESS ABOVE OR SCANNED AND EMAILED TO DOC@disposal-site.example", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Phrase("\nShould advice be required on the completion of this form, telephone 01234 567890",
                    FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));

                // Supplies this item's fresh lower table and cells; it runs before cellLeftBottom
                // or cellRightBottom are touched.
                GenerateMainBottomTable();
                #endregion

                #region Layout
                cellLeftBottom.AddElement(new Phrase("DISPOSAL POINT", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing
                PdfPTable descriptionOfTransfer = this.CreateTable();
                {
                    Font font = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY);
                    Font fontSmall = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY);
                    // Four columns at 20:20:10:10; the first row is one heading cell spanning all
                    // four, and each later row is a label, a value and two blank cells.
                    PdfPTable summaryTable = CreateTable(new float[] { 20, 20, 10 , 10}, 1, 0, "#fff");
                    // Colspan on DefaultCell is copied when AddCell runs, so it is 4 only for the
                    // heading and is reset to 1 before the remaining cells; otherwise each of them
                    // would take a whole row.
                    summaryTable.DefaultCell.Colspan = 4;
                    summaryTable.AddCell(new Phrase("PLEASE USE BLOCK CAPITALS", font));

                    summaryTable.DefaultCell.Colspan = 1;
                    summaryTable.AddCell(new Phrase("SITE NAME:", font));
                    summaryTable.AddCell(new Phrase("EXAMPLE DISPOSAL SITE", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");

                    summaryTable.AddCell(new Phrase("SITE ADDRESS:", font));
                    summaryTable.AddCell(new Phrase("UNIT 1 INDUSTRIAL ESTATE", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");

                    // Rows with a blank label continue the site address over further lines under
                    // the same heading.
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(new Phrase("MAIN ROAD", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");

                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(new Phrase("ANYTOWN", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");

                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(new Phrase("AB1 2CD", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");

                    summaryTable.AddCell(new Phrase("TELEPHONE:", font));
                    summaryTable.AddCell(new Phrase("01234 567890", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");


                    summaryTable.AddCell(new Phrase("CONTACT:", font));
                    summaryTable.AddCell(new Phrase("Site Office", fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");


                    summaryTable.AddCell(new Phrase("LICENCE: ", font));
                    // The licence number comes from the thread-static Sender, not the report item,
                    // so it is the same on every form in one call; a null Sender throws here.
                    summaryTable.AddCell(new Phrase(Sender.LicenceNo, fontSmall));
                    summaryTable.AddCell(" ");
                    summaryTable.AddCell(" ");


                    descriptionOfTransfer.AddCell(summaryTable);
                }
                cellLeftBottom.AddElement(descriptionOfTransfer);

                cellRightBottom.AddElement(new Phrase("DECLARATION", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK))); //Spacing

                #region Terms

                var customerSignTable = this.CreateTable();
                // The 134-point minimum height leaves room for a handwritten signature and name,
                // and the carriage returns in the text space the two dotted lines apart.
                customerSignTable.DefaultCell.MinimumHeight = 134f;
                customerSignTable.AddCell(new Phrase("TO MY KNOWLEDGE THE DESCRIPTION OF WASTE IS CORRECT." +
                    "\rI DECLARE THAT THE WASTE HIERARCHY HAS BEEN APPLIED TO THIS WASTE TRANSFER.\r\r\r" +
                    "\r\r" +
                    "\rCUSTOMER SIGNATURE:  ................................................................\r\r" +
                    "\rPRINT NAME:  .....................................................................................",

                    FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY)));


                cellRightBottom.AddElement(customerSignTable);



                // Same five-cell row shape as dtMain, matching the widths set in
                // GenerateMainBottomTable.
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellLeftBottom);
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellRightBottom);
                dtMainBottom.AddCell(" ");
                #endregion
                #endregion


                // The lower block is added last, so each item's form ends with the disposal point
                // and declaration before the next item starts.
                PDFDocument.Add(dtMainBottom);
            }
        }

        /// <summary>
        /// Creates the upper layout table at full page width with no default padding or borders,
        /// and borderless, unpadded left and right cells; the same five relative widths go to both
        /// the constructor and SetWidths.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0f;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0f;
            cellLeft.Padding = 0;


            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0f;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Same layout as GenerateMainTable for the lower block, held in separate fields so the
        /// upper and lower tables of one item share no cells.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0f;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0f;
            cellLeftBottom.Padding = 0;


            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0f;
            cellRightBottom.Padding = 0;
        }

        /// <summary>
        /// Page event set by both constructors; it writes the header through the writer's direct
        /// content, so that text sits at absolute coordinates outside the document's normal flow.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Positions are measured from the page's top edge: on A4, 595 by 842 points, Top - 20
            /// is y 822 and Width - 300 puts the sender block at x 295. Sender fields are
            /// upper-cased when non-empty; Phone and WasteCarrierNo are printed as they are, so a
            /// null shows only the label. The final Paragraph of blank lines is added to the
            /// flowing content so body text starts below the header instead of over it.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {

                AddBoldTextBlock(writer, "Duty Of Care", 10, document.PageSize.Top - 20, 10);
                AddTextBlock(writer, "Controlled Waste Transfer Note", 10, document.PageSize.Top - 35, 10);
                AddTextBlock(writer, "ENVIROMENTAL PROTECTION ACT 1990 - SECTION 34", 10, document.PageSize.Top - 50, 10);
                AddTextBlock(writer, "PRODUCER", 20, document.PageSize.Top - 115, 10);
                AddBoldTextBlock(writer, !String.IsNullOrEmpty(PDFDutyofcareHelper27.Sender.Name) ? PDFDutyofcareHelper27.Sender.Name.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 30, 11);
                AddBoldTextBlock(writer, !String.IsNullOrEmpty(PDFDutyofcareHelper27.Sender.Address1) ? PDFDutyofcareHelper27.Sender.Address1.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 40, 11);
                AddBoldTextBlock(writer, !String.IsNullOrEmpty(PDFDutyofcareHelper27.Sender.Address2) ? PDFDutyofcareHelper27.Sender.Address2.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 50, 11);
                AddBoldTextBlock(writer, !String.IsNullOrEmpty(PDFDutyofcareHelper27.Sender.Town) ? PDFDutyofcareHelper27.Sender.Town.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 60, 11);
                AddBoldTextBlock(writer, !String.IsNullOrEmpty(PDFDutyofcareHelper27.Sender.Postcode) ? PDFDutyofcareHelper27.Sender.Postcode.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 70, 11);
                AddBoldTextBlock(writer, "TEL: " + PDFDutyofcareHelper27.Sender.Phone, document.PageSize.Width - 300, document.PageSize.Top - 80, 11);
                AddBoldTextBlock(writer, string.Format("Registered Waste Carrier: {0}",PDFDutyofcareHelper27.Sender.WasteCarrierNo), document.PageSize.Width - 300, document.PageSize.Top - 115, 8);


                document.Add(new Paragraph("\n\n\n\n\n\n\n"));//Spacing

            }
          

            /// <summary>
            /// Loads an image from an absolute URL and scales it to half size; an empty url returns
            /// null, and an invalid URI or any load failure also returns null instead of throwing.
            /// </summary>
            public Image TransalateImageUrlToImage(string url)
            {
                try
                {
                    if(!string.IsNullOrEmpty(url))
                    {
                        Image img = Image.GetInstance(new Uri(url));
                        if (img != null)
                        {
                            img.ScalePercent(50f, 50f);
                        }
                        return img;
                    }
                    return null;
                }
                catch(Exception)
                {
                    return null;
                }
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Text operators sit between BeginText and EndText; SetTextMatrix puts the baseline
            /// start at (left, top) in page coordinates, with y increasing upward.
            /// BaseFont.CreateFont() gives standard Helvetica and is created again on each call.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte canvas = writer.DirectContent;
                canvas.BeginText();
                canvas.SetTextMatrix(left, top);
                canvas.SetFontAndSize(BaseFont.CreateFont(), fontSize);
                canvas.ShowText(text);
                canvas.EndText();
            }

            /// <summary>
            /// Same as AddTextBlock but with standard Helvetica Bold in CP1252, not embedded, so
            /// characters outside that code page cannot be shown.
            /// </summary>
            private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte canvas = writer.DirectContent;
                canvas.BeginText();
                canvas.SetTextMatrix(left, top);
                canvas.SetFontAndSize(BaseFont.CreateFont(FontFactory.HELVETICA_BOLD, BaseFont.CP1252, false), fontSize);
                canvas.ShowText(text);
                canvas.EndText();
            }

            /// <summary>
            /// Draws the image on the direct content; iText needs the image to carry an absolute
            /// position for AddImage to place it.
            /// </summary>
            private void AddImageBlock(PdfWriter writer, Image img)
            {
                PdfContentByte canvas = writer.DirectContent;
                canvas.AddImage(img);
            }
        }
    }
}
