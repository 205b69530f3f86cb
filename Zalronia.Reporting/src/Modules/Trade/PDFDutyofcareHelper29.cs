/*
 * Builds a fillable waste transfer note as an in-memory A4 PDF, with one block of sections for
 * each report item. The constructor links a PdfWriter to a MemoryStream and attaches the nested
 * page-event class. GeneratePDF then stores the sender in a thread-static field, opens the
 * document, lets GenerateReportData add tables for each item, closes the document and rewinds the
 * stream. On every new page, the page-event class draws fixed header text plus the sender's name,
 * address, phone and logo at absolute positions, reading that thread-static sender. The layout
 * fields hold the current item's tables and cells, and GenerateMainTable and
 * GenerateMainBottomTable must rebuild them before each item fills them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Text;
using FenbeNia;
using FenbeNia.Modules.DutyOfCare;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// PDF generation helper for PDF Duty of Carehelper
    /// </summary>
    public class PDFDutyofcareHelper29 : PDFBase
    {
        /// <summary>
        /// Gets or sets the CompanyInformation (Sender) .
        /// </summary>
        /// <value>
        /// The CompanyInformation (Sender).
        /// </value>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// Outer table for the upper half of each item, with five columns: spacer, left content,
        /// gap, right content, spacer. GenerateMainTable replaces it for every item.
        /// </summary>
        private PdfPTable dtMain;
        /// <summary>
        /// Collects the invoice address, service address and reference blocks, and goes into the
        /// second column of dtMain.
        /// </summary>
        private PdfPCell cellLeft;
        /// <summary>
        /// Collects the summary, transfer period, contents and waste description blocks, and goes
        /// into the fourth column of dtMain.
        /// </summary>
        private PdfPCell cellRight;

        /// <summary>
        /// Outer table for the disposal point and declaration section, using the same five-column
        /// layout as dtMain. GenerateMainBottomTable rebuilds it for every item.
        /// </summary>
        private PdfPTable dtMainBottom;
        /// <summary>
        /// Holds the disposal point form and is placed in the second column of dtMainBottom.
        /// </summary>
        private PdfPCell cellLeftBottom;
        /// <summary>
        /// Holds the declaration text and is placed in the fourth column of dtMainBottom.
        /// </summary>
        private PdfPCell cellRightBottom;

        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the PDF Duty of Care Type 2 Heler PDFDutyofcareHelper29 class.
        /// </summary>
        /// <param name="paddingLeft">The left padding.</param>
        /// <param name="paddingTop">The top padding.</param>
        /// <param name="paddingRight">The right padding.</param>
        /// <param name="paddingBottom">The bottom padding.</param>
        public PDFDutyofcareHelper29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // iText's Document constructor takes margins in the order left, right, top, bottom,
            // while this constructor receives them as left, top, right, bottom. That is why the
            // arguments are passed in a different order.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // The writer streams the PDF bytes into this buffer, and GeneratePDF returns the same
            // buffer.
            DocumentMemoryStream = new MemoryStream();

            // Binding the writer to the document before Open makes every page written later go
            // into DocumentMemoryStream.
            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Each time a page starts, itsEvents.OnStartPage draws the header and pushes the
            // flowing content down.
            writer.PageEvent = new itsEvents();
            // With false, closing the document leaves the MemoryStream open, so GeneratePDF can
            // still set its Position and return it. With true, Close would close the stream too.
            writer.CloseStream = false;
        }

         /// <summary>
        /// Initializes a new instance of the PDFDutyofcareHelper29 class.
        /// </summary>
        /// <param name="paddingLeft">The left padding.</param>
        /// <param name="paddingTop">The top padding.</param>
        /// <param name="paddingRight">The right padding.</param>
        /// <param name="paddingBottom">The bottom padding.</param>
        public PDFDutyofcareHelper29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Margins are reordered here for the same reason as in the first constructor.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Same page-event wiring as the first constructor, so both constructors produce the
            // same page header.
            writer.PageEvent = new itsEvents();

            // true/false depending on the type of all inclusive output stream or not
            writer.CloseStream = closeWriterOpen;
        }
        #endregion

        #region "Container - generate PDF"

        /// <summary>
        /// Generates the PDF.
        /// </summary>
        /// <param name="reportTitle">The report title.</param>
        /// <param name="reportItems">The report items.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>memory steram for the pdf</returns>
        public MemoryStream GeneratePDF(string reportTitle, List<DutyofCareHelper.PDFDutyofcareItem> reportItems, CompanyInformation sender)
        {
            ReportTitle = reportTitle;
            // Sender is static per thread, so every instance and every page event on this thread
            // reads the value assigned last.
            Sender = sender;

            // Invoice Page Open
            PDFDocument.Open();

            // / Call Generate Method
            GenerateReportData(reportItems);

            // Invoice Page Close
            PDFDocument.Close();

            // Make sure position is 0
            try
            {
                // After writing, the stream position sits at the end of the PDF. Resetting it to 0
                // lets the caller read the whole file from the start.
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            // The helper's own stream instance is returned, not a copy.
            return DocumentMemoryStream;
        }

        #endregion

        #region "Report Items"

        /// <summary>
        /// Generates the report data.
        /// </summary>
        /// <param name="_reportItems">The processing result.</param>
        private void GenerateReportData(List<DutyofCareHelper.PDFDutyofcareItem> _reportItems)
        {
            var tbleRowColor = BaseColor.BLACK;

            // For each item, four things are added in document order: the upper two-column table,
            // the waste checklist block, two contact lines and the lower two-column table. iText
            // breaks pages when content overflows, and every new page gets the header from
            // OnStartPage. An empty list adds no content between Open and Close.
            foreach (var reportItem in _reportItems)
            {
                #region "Main Page Header Right"

                // This must run before the cells are filled. It swaps in a fresh dtMain, cellLeft
                // and cellRight, so the previous item's content is not appended to a table that
                // was already added to the document.
                GenerateMainTable();

                cellLeft.AddElement(new Phrase("INVOICE ADDRESS", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                // A blank phrase in a 2-point font adds a small vertical gap under the heading;
                // the same pattern follows every heading below.
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                // Only non-empty address parts are kept, so missing parts leave no blank lines.
                // For example, Name "Unit 4", Address2 "High Street" and everything else empty
                // give the list ["Unit 4", "High Street"].
                List<string> invoiceAddressItems = new List<string>();
                DutyofCareHelper.PDFDutyofcareItem.Address invoiceAddress = reportItem.InvoiceAddress;
                if (!string.IsNullOrEmpty(invoiceAddress.Name))
                {
                    invoiceAddressItems.Add(invoiceAddress.Name);
                }
                if (!string.IsNullOrEmpty(invoiceAddress.Address1))
                {
                    invoiceAddressItems.Add(invoiceAddress.Address1);
                }
                if (!string.IsNullOrEmpty(invoiceAddress.Address2))
                {
                    invoiceAddressItems.Add(invoiceAddress.Address2);
                }
                if (!string.IsNullOrEmpty(invoiceAddress.Address3))
                {
                    invoiceAddressItems.Add(invoiceAddress.Address3);
                }
                if (!string.IsNullOrEmpty(invoiceAddress.Address4))
                {
                    invoiceAddressItems.Add(invoiceAddress.Address4);
                }
                if (!string.IsNullOrEmpty(invoiceAddress.Address5))
                {
                    invoiceAddressItems.Add(invoiceAddress.Address5);
                }
                if (!string.IsNullOrEmpty(invoiceAddress.Postcode))
                {
                    invoiceAddressItems.Add(invoiceAddress.Postcode);
                }
                // Joining with carriage returns puts each part on its own line inside one cell.
                // The example becomes "Unit 4\rHigh Street", and ToUpper then turns it into "UNIT
                // 4\rHIGH STREET".
                string sinvoiceDescription = string.Join("\r", invoiceAddressItems.ToArray());
                Phrase phTempInvoice = new Phrase(sinvoiceDescription.ToUpper(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY));

                PdfPTable tableInvoice = base.CreateTable();
                // Default-cell settings only affect cells added afterwards, so the 5-point top
                // padding and 50-point left indent must be set before AddCell.
                tableInvoice.DefaultCell.PaddingTop = 5;
                tableInvoice.DefaultCell.PaddingLeft = 50;
                tableInvoice.AddCell(phTempInvoice);
                cellLeft.AddElement(tableInvoice);

                // Two carriage returns add vertical space between the invoice block and the
                // service block.
                cellLeft.AddElement(new Phrase("\r\r"));

                cellLeft.AddElement(new Phrase("SERVICE ADDRESS", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                // Filtered and joined the same way as the invoice address above.
                List<string> serviceAddressItems = new List<string>();
                DutyofCareHelper.PDFDutyofcareItem.Address serviceAddress = reportItem.ServiceAddress;
                if (!string.IsNullOrEmpty(serviceAddress.Name))
                {
                    serviceAddressItems.Add(serviceAddress.Name);
                }
                if (!string.IsNullOrEmpty(serviceAddress.Address1))
                {
                    serviceAddressItems.Add(serviceAddress.Address1);
                }
                if (!string.IsNullOrEmpty(serviceAddress.Address2))
                {
                    serviceAddressItems.Add(serviceAddress.Address2);
                }
                if (!string.IsNullOrEmpty(serviceAddress.Address3))
                {
                    serviceAddressItems.Add(serviceAddress.Address3);
                }
                if (!string.IsNullOrEmpty(serviceAddress.Address4))
                {
                    serviceAddressItems.Add(serviceAddress.Address4);
                }
                if (!string.IsNullOrEmpty(serviceAddress.Address5))
                {
                    serviceAddressItems.Add(serviceAddress.Address5);
                }
                if (!string.IsNullOrEmpty(serviceAddress.Postcode))
                {
                    serviceAddressItems.Add(serviceAddress.Postcode);
                }
                string sserviceDescription = string.Join("\r", serviceAddressItems.ToArray());
                Phrase phTempService = new Phrase(sserviceDescription.ToUpper(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY));

                PdfPTable tableService = base.CreateTable();
                tableService.DefaultCell.PaddingTop = 5;
                tableService.DefaultCell.PaddingLeft = 50;
                tableService.AddCell(phTempService);
                cellLeft.AddElement(tableService);

                cellLeft.AddElement(new Phrase("REFERENCE", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                PdfPTable tableReference = base.CreateTable();
                // The reference box contains only three carriage returns, which gives an empty box
                // about three text lines high.
                tableReference.AddCell(new Phrase("\r\r\r", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellLeft.AddElement(tableReference);


                // RIGHT
                cellRight.AddElement(new Phrase("SUMMARY", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));


                PdfPTable tableSummary = base.CreateTable();

                Font labelFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY);
                Font referenceFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY);

                // This grid has four width values, 10:10:8:12. The eight cells below fill two rows
                // of label/value pairs: Date and Doc ID on the first row, Contract No and Our Ref
                // on the second.
                PdfPTable table = CreateTable(new float[] { 10f, 10f, 8f, 12f }, 1, 0, "#fff");
                table.AddCell(new Phrase("Date: ", labelFont));
                // ToShortDateString uses the current thread culture, so the printed date format
                // follows that culture. The same applies to the transfer period dates.
                table.AddCell(new Phrase(reportItem.DateGenerated.ToShortDateString(), referenceFont));
                table.AddCell(new Phrase("Doc ID: ", labelFont));
                table.AddCell(new Phrase(reportItem.DocRef, referenceFont));
                
                table.AddCell(new Phrase("Contract No: ", labelFont));
                table.AddCell(new Phrase(reportItem.ContractNo, referenceFont));
                table.AddCell(new Phrase("Our Ref: ", labelFont));
                table.AddCell(new Phrase(reportItem.AccountCode, referenceFont));

                tableSummary.AddCell(table);
                cellRight.AddElement(tableSummary);

                cellRight.AddElement(new Phrase("PERIOD OF TRANSFER", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));


                PdfPTable tablePeriodOfTransfer = base.CreateTable();
                // Both ends of the transfer period go into a single cell in the form "FROM: start
                // - end".
                tablePeriodOfTransfer.AddCell(new Phrase(string.Format("FROM: {0} - {1}", reportItem.FromDate.ToShortDateString(), reportItem.ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellRight.AddElement(tablePeriodOfTransfer);



                // Builds a comma-separated list of upper-cased frequencies, and the first flag
                // prevents a leading separator. A product with an empty frequency still adds its
                // separator: "weekly" followed by an empty frequency gives "WEEKLY, ". No products
                // gives an empty string.
                StringBuilder products = new StringBuilder();
                bool first = true;
                foreach (var p in reportItem.Products)
                {
                    if (first)
                    {
                        first = false;
                        products.Append(!string.IsNullOrEmpty(p.FrequencyString) ? p.FrequencyString.ToUpper() : "");
                    }
                    else
                    {
                        products.Append(", " + (!string.IsNullOrEmpty(p.FrequencyString) ? p.FrequencyString.ToUpper() : ""));
                    }
                }
                // The spaces inside the literal push "LIFTS" and the frequency list further along
                // the heading line.
                cellRight.AddElement(new Phrase("CONTAINED IN                 LIFTS " + products.ToString(), FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                PdfPTable tableContainedIn = base.CreateTable();

                // Two columns, so the two cells below form one row: product names on the left,
                // visit counts on the right.
                PdfPTable table2 = CreateTable(new float[] { 30f, 20f }, 1, 0, "#fff");

                // Joined the same way as the frequencies, but names are not upper-cased. A null
                // name still adds its ", " separator after the first entry.
                StringBuilder productNames = new StringBuilder();
                bool firstl = true;
                foreach (var p in reportItem.Products)
                {
                    if (firstl)
                    {
                        firstl = false;
                        productNames.Append(p.Name);
                    }
                    else
                    {
                        productNames.Append(", " + p.Name);
                    }
                }
                table2.AddCell(new Phrase(productNames.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                // Visit counts are listed in the same product order as the names, so the nth count
                // belongs to the nth name. For example, counts 2 and 1 give "2, 1".
                StringBuilder visits = new StringBuilder();
                bool firstv = true;
                foreach (var p in reportItem.Products)
                {
                    if (firstv)
                    {
                        firstv = false;
                        visits.Append(p.VisitsPerFrequency);
                    }
                    else
                    {
                        visits.Append(", " + p.VisitsPerFrequency);
                    }
                }

                table2.AddCell(new Phrase(visits.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));


                tableContainedIn.AddCell(table2);
                cellRight.AddElement(tableContainedIn);


                cellRight.AddElement(new Phrase("DESCRIPTION OF WASTE / WASTE CODE (EWC)", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));


                PdfPTable tableDescOfWaste = base.CreateTable();
                // The waste description box stays at least 55 points tall even when there is
                // little text. It is set before AddCell because it applies through the default
                // cell.
                tableDescOfWaste.DefaultCell.MinimumHeight = 55;

                StringBuilder wastetypedesc = new StringBuilder();
                bool firstd = true;
                foreach (var p in reportItem.Products)
                {
                    if (firstd)
                    {
                        firstd = false;
                        // Each product adds "description / code", and products are separated by
                        // commas. An empty code leaves the trailing " / ".
                        wastetypedesc.Append(p.WasteTypeDescription + " / " + p.EWCCode);
                    }
                    else
                    {
                        wastetypedesc.Append(", " + p.WasteTypeDescription + " / " + p.EWCCode);
                    }
                }

                tableDescOfWaste.AddCell(new Phrase(wastetypedesc.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellRight.AddElement(tableDescOfWaste);


                // These five cells fill dtMain's five columns in order: spacer, left content, gap,
                // right content, spacer. The count must stay at five to complete the single row.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");

                base.PDFDocument.Add(dtMain);

                #endregion

                #region "Main Page Footer Left"

                // Three columns: a wide middle column holds the checklist cell, with narrow blank
                // columns either side.
                PdfPTable dtHeaderLeft = CreateTable(new float[] { 5f, 500f, 5f }, 10, 0, "none");

                PdfPCell nextPostCell10 = new PdfPCell();
                nextPostCell10.BorderWidth = 0f;
                nextPostCell10.Padding = 0f;

                // CELL at top left
                nextPostCell10.AddElement(new Chunk("\nNOTE: EXAMPLES OF WASTE   (can be several) Please Tick            NON HAZARDOUS, NON TOXIC WASTE ONLY", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                nextPostCell10.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                // CHECKBOX TABLE
                PdfPTable checkBoxtable = CreateTable(new float[] { 33f, 5f, 33f, 5f, 33f, 5f }, 3, 1, "lightgrey");

                // Six columns hold three label/box pairs per row, and each empty phrase is the
                // tick box next to its label.
                checkBoxtable.AddCell(new Phrase("PAPER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                checkBoxtable.AddCell(new Phrase("WOOD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                checkBoxtable.AddCell(new Phrase("FABRICS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));

                checkBoxtable.AddCell(new Phrase("CARDBOARD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                checkBoxtable.AddCell(new Phrase("METAL", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                checkBoxtable.AddCell(new Phrase("ELECTRICAL FITTINGS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));

                checkBoxtable.AddCell(new Phrase("PLASTIC", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                checkBoxtable.AddCell(new Phrase("RUBBER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                // Colspan on the default cell applies to every following AddCell until it is
                // reset. Here "OTHER (Specify):" spans two columns, taking the third pair's slot
                // so the row still totals six columns.
                checkBoxtable.DefaultCell.Colspan = 2;
                checkBoxtable.AddCell(new Phrase("OTHER (Specify):", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                // Reset so the following labels and boxes take one column each again.
                checkBoxtable.DefaultCell.Colspan = 1;

                checkBoxtable.AddCell(new Phrase("BOTTLES / GLASS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                checkBoxtable.AddCell(new Phrase("CHINA / CERAMICS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));
                // This blank cell spans two columns and two rows, giving a write-in area next to
                // OTHER. It takes the third pair's slot in this row and in the next, so the
                // CANS/FOOD row needs only four more cells to fill its six columns.
                checkBoxtable.DefaultCell.Colspan = 2;
                checkBoxtable.DefaultCell.Rowspan = 2;
                checkBoxtable.AddCell(new Phrase(""));
                // Both spans are reset so no later cell inherits the larger area.
                checkBoxtable.DefaultCell.Colspan = 1;
                checkBoxtable.DefaultCell.Rowspan = 1;

                checkBoxtable.AddCell(new Phrase("CANS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));

                checkBoxtable.AddCell(new Phrase("FOOD / CANTEEN", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                checkBoxtable.AddCell(new Phrase(""));

                nextPostCell10.AddElement(checkBoxtable);


                nextPostCell10.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                // Wrapper table around the single-column grid of business details.
                PdfPTable table1 = CreateTable();

                // A single column, so each label below gets its own row.
                PdfPTable tableBtom = CreateTable(new float[] { 300f }, 1, 0, "#fff");

                tableBtom.AddCell(new Phrase("TYPE OF BUSINESS: ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                tableBtom.AddCell(new Phrase("STANDARD INDUSTRY CODE (SIC): ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                table1.AddCell(tableBtom);

                nextPostCell10.AddElement(table1);

                // Three cells complete dtHeaderLeft's only row, with the content cell in the wide
                // middle column.
                dtHeaderLeft.AddCell("");
                dtHeaderLeft.AddCell(nextPostCell10);
                dtHeaderLeft.AddCell("");

                base.PDFDocument.Add(dtHeaderLeft);

                // Added straight into the document flow below the checklist table; the leading
                // newline starts it on a fresh line.
                PDFDocument.Add(new Phrase("\n   THIS FORM MUST BE RETURNED TO THE ADDRESS ABOVE", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Phrase("\n    Should advice be required on the completion of this form, telephone 01632 960000 (option 2)", FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));

                #endregion

                #region "Main Bottom Page"

                #region "main page bottom left"


                // Must run before the bottom cells are filled, because it replaces dtMainBottom,
                // cellLeftBottom and cellRightBottom with new objects.
                GenerateMainBottomTable();

                cellLeftBottom.AddElement(new Phrase("DISPOSAL POINT", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

                PdfPTable tableBtomBottom = base.CreateTable();

                // Four columns: the instruction line spans all four, then each row has a label, an
                // empty value cell and two blank cells.
                PdfPTable table3 = CreateTable(new float[] { 20f, 20f, 10f, 10f }, 1, 0, "#fff");

                table3.DefaultCell.Colspan = 4;
                table3.AddCell(new Phrase("PLEASE USE BLOCK CAPITALS", labelFont));

                // Reset so each label row uses one column per cell.
                table3.DefaultCell.Colspan = 1;
                table3.AddCell(new Phrase("SITE NAME:", labelFont));
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(" ");
                table3.AddCell(" ");

                table3.AddCell(new Phrase("SITE ADDRESS:", labelFont));
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(" ");
                table3.AddCell(" ");

                // Rows with a blank label continue the site address over three more lines.
                table3.AddCell(" ");
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(" ");
                table3.AddCell(" ");

                table3.AddCell(" ");
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(" ");
                table3.AddCell(" ");

                table3.AddCell(" ");
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(" ");
                table3.AddCell(" ");

                table3.AddCell(new Phrase("TELEPHONE:", labelFont));
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(" ");
                table3.AddCell(" ");

                // The last row places CONTACT and LICENCE side by side, each with its own value
                // cell.
                table3.AddCell(new Phrase("CONTACT:", labelFont));
                table3.AddCell(new Phrase("", referenceFont));
                table3.AddCell(new Phrase("LICENCE:", labelFont));
                table3.AddCell(new Phrase("", referenceFont));

                // The minimum height must be set before AddCell, so the cell wrapping table3 is at
                // least 130 points tall.
                tableBtomBottom.DefaultCell.MinimumHeight = 130;
                tableBtomBottom.AddCell(table3);


                cellLeftBottom.AddElement(tableBtomBottom);

                #endregion

                #region "Main page bottom right"

                cellRightBottom.AddElement(new Phrase("DECLARATION", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));


                PdfPTable tableRightBotBottom = this.CreateTable();
                // Keeps the declaration box at least 134 points tall. Like the other default-cell
                // settings, it is applied before the cell is added.
                tableRightBotBottom.DefaultCell.MinimumHeight = 134;
                // The carriage returns break the declaration onto separate lines, and the dotted
                // runs are the signature, name and date blanks.
                tableRightBotBottom.AddCell(new Phrase("TO MY KNOWLEDGE THE DESCRIPTION OF WASTE IS CORRECT.\rI DECLARE THAT THE WASTE HIERARCHY HAS BEEN APPLIED TO THIS WASTE TRANSFER.\r\r\rCUSTOMER SIGNATURE:  ................................................................\r\r\rPRINT NAME:  ....................................................................................\r\r\rDATE:  .................................................................................................", labelFont));

                cellRightBottom.AddElement(tableRightBotBottom);


                #endregion

                // Five cells again fill one complete row: spacer, disposal point, gap,
                // declaration, spacer.
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellLeftBottom);
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellRightBottom);
                dtMainBottom.AddCell(" ");

                base.PDFDocument.Add(dtMainBottom);

                #endregion
            }
        }

        #endregion

        /// <summary>
        /// Widths of 10:500:20:500:10 add up to 1040. Each content column therefore gets about 48%
        /// of the width between margins, the gap about 2% and each spacer about 1%. The zero
        /// padding and border on the default cell apply to the spacer strings added through
        /// AddCell. The two content cells are separate PdfPCell objects, so they are made
        /// borderless and unpadded on their own.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.DefaultCell.Padding = 0;
            // Sets the same proportions that were passed to the constructor.
            dtMain.SetWidths(new int[] { 10, 500, 20, 500, 10 });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0.0f;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0.0f;
            cellLeft.Padding = 0;


            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0.0f;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Builds the lower section's table and cells with the same widths and borderless settings
        /// as GenerateMainTable.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new int[] { 10, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0.0f;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0.0f;
            cellLeftBottom.Padding = 0;


            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0.0f;
            cellRightBottom.Padding = 0;
        }

        /// <summary>
        /// PDF new page events trigger the creation of headers and footers.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Handles the StartPage event of the writer control.
            /// </summary>
            /// <param name="writer">The writer.</param>
            /// <param name="document">The document.</param>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                #region "Main Page Header Left"

                // Coordinates are PDF points measured from the bottom-left corner. Top - 20 is 20
                // points below the top edge, or 822 on an A4 page 842 points tall. The left offset
                // of 15 is from the page edge, not from the document margin.
                AddBoldTextBlock(writer, "Duty Of Care", 15, document.PageSize.Top - 20, 10f);
                AddTextBlock(writer, "Controlled Waste Transfer Note", 15, document.PageSize.Top - 35, 10f);
                AddTextBlock(writer, "ENVIROMENTAL PROTECTION ACT 1990 - SECTION 34", 15, document.PageSize.Top - 50, 10f);
                // Drawn 120 points below the top edge, below the seven blank lines that the
                // paragraph at the end of this method adds to each page.
                AddBoldTextBlock(writer, "PRODUCER", 15, document.PageSize.Top - 120, 10f);
                
                #endregion

                #region "Main Page Header Right"

                // Reads the outer class's thread-static Sender, so pages must be generated on the
                // thread where GeneratePDF assigned it. Text starts 300 points left of the right
                // edge, which is x = 295 on A4. Lines step down 10 points from Top - 30 to Top -
                // 80, and empty fields draw an empty string.
                AddBoldTextBlock(writer, !string.IsNullOrEmpty(Sender.Name) ? Sender.Name.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 30, 11f);
                AddBoldTextBlock(writer, !string.IsNullOrEmpty(Sender.Address1) ? Sender.Address1.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 40, 11f);
                AddBoldTextBlock(writer, !string.IsNullOrEmpty(Sender.Address2) ? Sender.Address2.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 50, 11f);
                AddBoldTextBlock(writer, !string.IsNullOrEmpty(Sender.Town) ? Sender.Town.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 60, 11f);
                AddBoldTextBlock(writer, !string.IsNullOrEmpty(Sender.Postcode) ? Sender.Postcode.ToUpper() : "", document.PageSize.Width - 300, document.PageSize.Top - 70, 11f);
                // The phone number is not null-checked; concatenating a null phone still prints
                // "TEL: ".
                AddBoldTextBlock(writer, "TEL: " + Sender.Phone, document.PageSize.Width - 300, document.PageSize.Top - 80, 11f);

                // Runs at every page start, so the logo is loaded again for each page. A null
                // result means there is no URL or loading failed, and then no logo is drawn.
                Image myIssuerImg = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
                if (myIssuerImg != null)
                {
                    // The absolute position is in points from the bottom-left corner. ScaleToFit
                    // keeps the aspect ratio within a 210 by 65 box.
                    myIssuerImg.SetAbsolutePosition(490, 760);
                    myIssuerImg.ScaleToFit(210, 65);
                    AddImageBlock(writer, myIssuerImg);
                }

                // Seven blank lines added to the flow at the start of every page push the flowing
                // tables below the header drawn above.
                document.Add(new Paragraph("\n\n\n\n\n\n\n"));
                
                #endregion
            }

            /// <summary>
            /// Translates the image URL to image.
            /// </summary>
            /// <param name="url">The URL.</param>
            /// <returns>iText.Image</returns>
            public Image TransalateImageUrlToImage(string url)
            {
                // Any exception, such as a malformed URI from the Uri constructor or a failed
                // image load, makes the method return null instead of interrupting page
                // generation.
                try
                {
                    if (!String.IsNullOrEmpty(url))
                    {
                        var gif = Image.GetInstance(new Uri(url));
                        if (gif != null)
                        {
                            // Halves the image's size before it is returned.
                            gif.ScalePercent(50);
                        }

                        return gif;
                    }
                    // An empty or null URL means there is no logo.
                    return null;
                } 
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// PDF page end event.
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="document"></param>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Adds the text block.
            /// </summary>
            /// <param name="writer">The writer.</param>
            /// <param name="text">The text.</param>
            /// <param name="left">The left.</param>
            /// <param name="top">The top.</param>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                // DirectContent draws at absolute coordinates, separate from the document flow.
                // SetTextMatrix puts the text baseline at (left, top), and BeginText and EndText
                // must be called as a pair.
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // Standard Helvetica with the CP1252 encoding, not embedded, so only characters in
                // that code page can be shown.
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

            /// <summary>
            /// Adds the bold text block.
            /// </summary>
            /// <param name="writer">The writer.</param>
            /// <param name="text">The text.</param>
            /// <param name="left">The left.</param>
            /// <param name="top">The top.</param>
            private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // Same as AddTextBlock, but uses the Helvetica-Bold standard font.
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

            /// <summary>
            /// Adds the image block.
            /// </summary>
            /// <param name="writer">The writer.</param>
            /// <param name="img">The img.</param>
            private void AddImageBlock(PdfWriter writer, Image img)
            {
                PdfContentByte cb = writer.DirectContent;
                // AddImage relies on the absolute position already set on the image, so the caller
                // sets it first.
                cb.AddImage(img);
            }
        }
    }
}
