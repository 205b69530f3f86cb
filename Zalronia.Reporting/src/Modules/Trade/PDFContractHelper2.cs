/*
 * Renders a list of contracts as service agreements into one A4 PDF held in a memory stream, using
 * iTextSharp. The constructor creates the document, stream and writer. GeneratePDF stores the
 * list, opens the document, lets GenerateReportData lay out every contract, then closes the
 * document and returns the stream. For each contract, GenerateReportData calls GenerateMainTable
 * for fresh header layout fields, fills their left and right cells, adds the flowing tables, draws
 * footer lines at fixed page positions, and then starts a page for the text from
 * GenerateTermsAndConditions. The fields dtMain, cellLeft, cellRight and _contract are shared
 * between these methods and hold meaningful values only inside that sequence.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zalronia.Reporting.Modules.Trade
{
    public class PDFContractHelper2 : PDFBase
    {
        /// <summary>
        /// Outer five-column header table and its two content cells. GenerateMainTable replaces all
        /// three for each contract, so one contract's blocks never carry into the next.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft;
        private PdfPCell cellRight;

        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// Contracts passed to GeneratePDF; GenerateReportData walks them in order and lays out one
        /// agreement per entry.
        /// </summary>
        private List<PDFContractItem> _contract;
        /// <summary>
        /// Copied once from PDFBase.StandardFont when the type initializes, so every font built in
        /// this class uses that family.
        /// </summary>
        private static readonly string ReportFontFamily = StandardFont;
        /// <summary>
        /// Wraps iText's Element alignment constants, so casting a member back to int yields the
        /// value iText expects for HorizontalAlignment.
        /// </summary>
        private enum HorizontalAlign
        {
            LEFT = Element.ALIGN_LEFT,
            CENTER = Element.ALIGN_CENTER,
            MIDDLE = Element.ALIGN_MIDDLE
        }
        /// <summary>
        /// Bold green font three points larger than PDFBase's TableContentFontSize, used only for
        /// the line of services drawn in the page footer.
        /// </summary>
        private Font TableDataFontBoldLargerGreen = FontFactory.GetFont(ReportFontFamily, (TableContentFontSize + 3), Font.BOLD, new BaseColor(0,204,51));
        /// <summary>
        /// The writer for this instance's document. GenerateReportData draws the page footer
        /// through it.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// iText's Document takes margins in the order left, right, top, bottom, so paddingRight
        /// and paddingTop are swapped into place here. When closeWriterOpen is true, the writer
        /// closes the memory stream together with the document; when it is false, the stream stays
        /// open for the caller.
        /// </summary>
        public PDFContractHelper2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Produces the whole PDF in one pass: Open, lay out every contract, Close. Nothing
        /// re-creates the document or writer after Close, so an instance is set up for a single
        /// call. With an empty list no page receives content, and iTextSharp reports an error when
        /// a document without pages is closed.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFContractItem> contracts, CompanyInformation sender,bool isSupplierPdf)
        {
            // ReportTitle is static on PDFBase, since GenerateReportData reads it as
            // PDFBase.ReportTitle. This value is therefore shared by all instances, and it is what
            // each agreement heading prints.
            ReportTitle = "Service Agreement";
            _contract = contracts;
            //Open Document for writing
            this.PDFDocument.Open();

            //Generate report format
            GenerateReportData(sender,isSupplierPdf);

            //Close the document
            PDFDocument.Close();

            // With CloseStream true, PDFDocument.Close has already closed the stream, and setting
            // Position on a closed MemoryStream throws, so only an open stream is rewound.
            // Rewinding lets the caller read from the first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Elements are added strictly in reading order, because iText places each one below the
        /// previous one on the page. Moving a block means moving its Add call.
        /// </summary>
        private void GenerateReportData(CompanyInformation sender, bool isSupplierPdf)
        {
            BaseColor black = BaseColor.BLACK;

            for (int i = 0; i < _contract.Count; i++)
            {
                PDFContractItem contract = _contract[i];
                // The header image is fetched inside the loop, so the lookup of
                // sender.ImgHeaderUrl repeats once per contract.
                Image imgHeader = TransalateImageUrlToImage(sender.ImgHeaderUrl);

                //Header
                PdfPTable header = CreateTable(new float[] { 100 }, 0, 0, "none");
                header.AddCell(imgHeader);

                // Must run before anything is added to cellLeft or cellRight, because it replaces
                // dtMain and both cells with new, empty objects.
                GenerateMainTable();

                cellLeft.AddElement(header);

                //Table - right 
                PdfPTable senderTable = CreateTable(new float[] { 100 }, 5, 0, "black");
                senderTable.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.MIDDLE;

                senderTable.AddCell(new Phrase(sender.Name, FontFactory.GetFont(ReportFontFamily, 10, Font.BOLD, BaseColor.BLACK)));
                // Sender details become one cell of lines split by carriage returns. The empty
                // third argument leaves a blank line between the town and postcode line and the
                // telephone line. The county text between town and postcode is fixed rather than
                // taken from sender.
                senderTable.AddCell(new Phrase(string.Format("{0}\r  {1}\r  {2}\r  {3}\r  {4}\r  {5}\r", sender.Address1 + ", " + sender.Address2, sender.Town + ", Westshire, "
                                    + sender.Postcode, "", "Tel : " + sender.Phone + " Fax: " + sender.Fax, sender.Email, sender.Website), FontFactory.GetFont(ReportFontFamily, 10, Font.NORMAL, BaseColor.BLACK)));

                cellRight.AddElement(senderTable);

                // A phrase holding only a line break acts as a vertical spacer. Its font size sets
                // the height of the gap, which is why spacers use sizes 3, 5, 9, 10 or 12.
                cellRight.AddElement(new Phrase("\r\n", FontFactory.GetFont(ReportFontFamily, 10, Font.BOLD, BaseColor.BLACK)));

                cellRight.HorizontalAlignment = (int)HorizontalAlign.LEFT;
                // Heading: the static title in capitals, then on the next line "No:" and the
                // contract number. For example, ContractNo 1234 prints as the title over "No:
                // 1234".
                cellRight.AddElement(new Phrase(PDFBase.ReportTitle.ToUpper() + "\r\nNo: " + contract.ContractNo, FontFactory.GetFont(ReportFontFamily, 15, Font.BOLD, BaseColor.BLACK)));

                cellRight.AddElement(new Phrase("\r\n", FontFactory.GetFont(ReportFontFamily, 10, Font.BOLD, BaseColor.BLACK)));

                //Customer address table
                PdfPTable customers = CreateTable(new float[] { 100 }, 5, .4f, "black");
                // A 70-point minimum height keeps the customer and waste-location boxes the same
                // size even when address lines are empty.
                customers.DefaultCell.MinimumHeight = 70;
                // Heading, blank line, then the account name and address parts, each indented two
                // spaces; empty parts still produce their own line.
                customers.AddCell(new Phrase(string.Format("{0}\r\r  {1}\r  {2}\r  {3}\r  {4}\r  {5}\r  {6}\r\n", "Address / Tel No.",
                                                                                         contract.Account, contract.AccountAddLn1, contract.AccountAddLn2, contract.AccountAddLn3, contract.AccountAddTown,
                                                                                         contract.AccountAddPostcode), FontFactory.GetFont(ReportFontFamily, 8, Font.NORMAL, BaseColor.BLACK)));

                cellRight.AddElement(customers);

                cellRight.AddElement(new Phrase("\r\n", FontFactory.GetFont(ReportFontFamily, 5, Font.BOLD, BaseColor.BLACK)));

                PdfPTable wasteLoc = CreateTable(new float[] { 100 }, 5, .4f, "black");
                wasteLoc.DefaultCell.MinimumHeight = 70;
                // Same layout as the customer box, filled from contract.Address, the site where
                // the waste is collected.
                wasteLoc.AddCell(new Phrase(string.Format("{0}\r\r  {1}\r  {2}\r  {3}\r  {4}\r  {5}\r  {6}\r\n", "Location of Waste",
                                                                                         contract.Address.Name, contract.Address.Address1, contract.Address.Address2, contract.Address.Address3, contract.Address.Address4,
                                                                                         contract.Address.Postcode), FontFactory.GetFont(ReportFontFamily, 8, Font.NORMAL, BaseColor.BLACK)));

                cellRight.AddElement(wasteLoc);

                //EA Table

                cellLeft.AddElement(new Phrase("To comply with the Environmental Protection Act (1990).\r\nDuty of Care (Section 34)", FontFactory.GetFont(ReportFontFamily, 8, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase("\r\n", FontFactory.GetFont(ReportFontFamily, 10, Font.BOLD, BaseColor.BLACK)));

                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 9, Font.BOLD, BaseColor.BLACK)));


                PdfPTable custTable = CreateTable(new float[] { 100 }, 3, .4f, "black");
                custTable.AddCell(new Phrase("Customer / Producer\r\n\r\n  " + contract.Account + "\r\n  ",
                                                         FontFactory.GetFont(ReportFontFamily, 9, Font.NORMAL, BaseColor.BLACK)));

                cellLeft.AddElement(custTable);

                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 9, Font.BOLD, BaseColor.BLACK)));


                PdfPTable contactTable = CreateTable(new float[] { 100 }, 3, .4f, "black");
                contactTable.AddCell(new Phrase("Contact / Position\r\n\r\n  " + contract.Contact + "\r\n  ",
                                                         FontFactory.GetFont(ReportFontFamily, 9, Font.NORMAL, BaseColor.BLACK)));

                cellLeft.AddElement(contactTable);

                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 9, Font.BOLD, BaseColor.BLACK)));


                PdfPTable sicTable = CreateTable(new float[] { 100 }, 3, .4f, "black");
                sicTable.AddCell(new Phrase("SIC Code / Description\r\n\r\n  " + contract.Address.SicCode + " / " + contract.Address.SicCodeDesc + "\r\n  ",
                                                         FontFactory.GetFont(ReportFontFamily, 9, Font.NORMAL, BaseColor.BLACK)));

                cellLeft.AddElement(sicTable);

                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 9, Font.BOLD, BaseColor.BLACK)));


                PdfPTable commencementTable = CreateTable(new float[] { 100 }, 3, .4f, "black");
                // The start date uses the current culture's short date pattern. The period text is
                // fixed at 12 months and is not derived from ToDate.
                commencementTable.AddCell(new Phrase("Commencement date / Agreement period\r\n\r\n  " + contract.FromDate.ToShortDateString() + "   /   12 Month\r\n  ",
                                                         FontFactory.GetFont(ReportFontFamily, 9, Font.NORMAL, BaseColor.BLACK)));

                cellLeft.AddElement(commencementTable);





                // Five cells fill exactly one row of dtMain's five columns: spacer, left content,
                // gutter, right content, spacer. With relative widths 10, 500, 20, 500, 10 out of
                // 1040, each content column gets about 48% of the width and the gutter about 2%.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");

                this.PDFDocument.Add(dtMain); //new para Table



                PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 12, Font.NORMAL, BaseColor.BLACK)));

                Font columnHeadingFont = FontFactory.GetFont(ReportFontFamily, 7, Font.NORMAL, BaseColor.BLACK);
                Font phraseFontActual = FontFactory.GetFont(ReportFontFamily, 7, Font.NORMAL, BaseColor.BLACK);

                // Nine equal relative widths give each column one ninth of a table spanning 98% of
                // the text width. SplitRows and a false KeepTogether let a long item list continue
                // on the next page instead of moving the whole table.
                PdfPTable tableService = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, .4f, "black");
                tableService.SplitRows = true;
                tableService.KeepTogether = false;
                tableService.WidthPercentage = 98f;

                tableService.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10 });

                // DefaultCell alignment is copied into each cell when it is added, so it is set
                // before each group: the first two columns are left-aligned and the other seven
                // centred.
                tableService.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.LEFT;

                // The header row has exactly nine cells, matching the nine columns. A column added
                // or removed here needs the same change in the item loop and in both width arrays.
                tableService.AddCell(new Phrase("Product", columnHeadingFont));
                tableService.AddCell(new Phrase("Waste Type", columnHeadingFont));
                tableService.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.CENTER;

                tableService.AddCell(new Phrase("EWC Code", columnHeadingFont));
                tableService.AddCell(new Phrase("Qty", columnHeadingFont));
                tableService.AddCell(new Phrase("Frequency", columnHeadingFont));
                tableService.AddCell(new Phrase("Lifts Per Freq", columnHeadingFont));
                tableService.AddCell(new Phrase("Assumed Weight", columnHeadingFont));
                tableService.AddCell(new Phrase("Unit", columnHeadingFont));
                tableService.AddCell(new Phrase("Product Price", columnHeadingFont));

                //add table rows here~
                foreach (PDFContractItem.TradeItem item in contract.ContractItems)
                {
                    // Reset to left for each row, because the previous row ended with centred
                    // alignment.
                    tableService.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.LEFT;

                    // Each item adds exactly nine cells so the rows stay aligned; an empty
                    // ContractItems list leaves only the header row.
                    tableService.AddCell(new Phrase(item.Product, phraseFontActual));
                    tableService.AddCell(new Phrase(item.WasteType + " - " + item.WasteTypeDesc, phraseFontActual));
                    tableService.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.CENTER;
                    tableService.AddCell(new Phrase(item.EWCCode, phraseFontActual));
                    // QtyOfBins is nullable, and a null value prints as an empty string.
                    tableService.AddCell(new Phrase(item.QtyOfBins.ToString(), phraseFontActual));
                    tableService.AddCell(new Phrase(item.Frequency, phraseFontActual));
                    tableService.AddCell(new Phrase(item.LiftsPerWeek, phraseFontActual));
                    tableService.AddCell(new Phrase(item.AssumedWeight, phraseFontActual));
                    tableService.AddCell(new Phrase(item.Unit, phraseFontActual));

                    tableService.AddCell(new Phrase(item.ProductPrice, phraseFontActual));
                }

                this.PDFDocument.Add(tableService);

                PDFDocument.Add(new Phrase("Any additional waste will be charged at your per lift price",
                                                          FontFactory.GetFont(ReportFontFamily, 8, Font.NORMAL, BaseColor.BLACK)));


                // Three equal label columns for the customer's signature, nested in a one-cell
                // bordered box. The box's 70-point minimum height leaves room below the labels to
                // sign.
                PdfPTable tableSign = CreateTable(new float[] { 50, 50, 50 }, 4, 0, "none");
                tableSign.SplitRows = true;
                tableSign.KeepTogether = false;
                tableSign.WidthPercentage = 98f;
                tableSign.SetWidths(new float[] { 50, 50, 50 });


                tableSign.AddCell(new Phrase("Signed for & on behalf\r\nof the customer:", phraseFontActual));
                tableSign.AddCell(new Phrase("Print Name /\r\n Position", phraseFontActual));
                tableSign.AddCell(new Phrase("Date", phraseFontActual));

                PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 3, Font.NORMAL, BaseColor.BLACK)));

                PdfPTable tableSignBox = CreateTable(new float[] { 20 }, 3, .4f, "black");
                tableSignBox.DefaultCell.MinimumHeight = 70;
                tableSignBox.AddCell(tableSign);

                this.PDFDocument.Add(tableSignBox); //new para Table


                PDFDocument.Add(new Phrase("\r\n",
                                                          FontFactory.GetFont(ReportFontFamily, 5, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(new Phrase("(the signatory is deemed to have accepted the General Terms & Conditions on the reverse of this document)", FontFactory.GetFont(ReportFontFamily, 7, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(new Phrase(" ",
                                                         FontFactory.GetFont(ReportFontFamily, 5, Font.NORMAL, BaseColor.BLACK)));




                // Second signature block with the same layout, for the issuing company instead of
                // the customer.
                PdfPTable tableSignCus = CreateTable(new float[] { 50, 50, 50 }, 4, 0, "none");
                tableSignCus.SplitRows = true;
                tableSignCus.KeepTogether = false;
                tableSignCus.WidthPercentage = 98f;

                tableSignCus.SetWidths(new float[] { 50, 50, 50 });

                tableSignCus.AddCell(new Phrase("Signed for & on behalf\r\nof Northfield Waste Ltd:", phraseFontActual));
                tableSignCus.AddCell(new Phrase("Print Name /\r\n Position", phraseFontActual));
                tableSignCus.AddCell(new Phrase("Date", phraseFontActual));


                PdfPTable tableSignBoxCus = CreateTable(new float[] { 20 }, 3, .4f, "black");
                tableSignBoxCus.DefaultCell.MinimumHeight = 70;
                tableSignBoxCus.AddCell(tableSignCus);

                this.PDFDocument.Add(tableSignBoxCus); //new para Table


                PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(ReportFontFamily, 3, Font.NORMAL, BaseColor.BLACK)));




                PdfPTable tableBottom = CreateTable(new float[] { 100 }, 3, .4f, "black");

                // Spacers of 10 around two text columns of 50: out of 130, each text column takes
                // about 38% of the bordered box and each spacer about 8%.
                PdfPTable tableBootCont = CreateTable(new float[] { 10, 50, 10, 50, 10 }, 4, 0, "none");

                tableBootCont.AddCell(new Phrase(" ", phraseFontActual));
                // The carrier number comes from sender; the issuing-authority text beside it is
                // fixed.
                tableBootCont.AddCell(new Phrase("Registered Waste Carrier No: " + sender.WasteCarrierNo, phraseFontActual));
                tableBootCont.AddCell(new Phrase(" ", phraseFontActual));
                tableBootCont.AddCell(new Phrase("Issuing Authority: The Environment Agency", phraseFontActual));
                tableBootCont.AddCell(new Phrase(" ", phraseFontActual));


                tableBottom.AddCell(tableBootCont);

                this.PDFDocument.Add(tableBottom); //new para Table

                //bottom seg

                PdfContentByte cb = pdfWrite.DirectContent;

                ColumnText ct = new ColumnText(cb);
                cb.SaveState();
                cb.Stroke();
                cb.RestoreState();
                
                ct = new ColumnText(cb);
                Phrase phrase1 = new Phrase("RECYCLING      •      SKIP HIRE      •      DEMOLITION      •      PLANT/TOOL HIRE", TableDataFontBoldLargerGreen);
                // SetSimpleColumn takes a box in points from the page's bottom-left corner (left,
                // bottom, right, top), then leading and alignment. Here the services line is
                // centred within x 30 to 575 and y 40 to 70 on the 595-point-wide A4 page.
                ct.SetSimpleColumn(phrase1, 30, 40, 575, 70, 10, Element.ALIGN_CENTER);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase2 = new Phrase("For Terms & Conditions please see www.northfield-waste.example", phraseFontActual);
                ct.SetSimpleColumn(phrase2, 25, 30, 575, 50, 10, Element.ALIGN_CENTER);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase3 = new Phrase("VAT Registration No. 000 0000 00                                            Directors: A. B. Example, C. D. Example, E. Sample                                     Company Registration No. 0000000", FontFactory.GetFont(ReportFontFamily, 7, Font.NORMAL, BaseColor.DARK_GRAY));
                // This band is 10 points tall, equal to the leading, so it holds a single line of
                // text.
                ct.SetSimpleColumn(phrase3, 20, 20, 575, 30, 10, Element.ALIGN_CENTER);
                ct.Go();

                PDFDocument.NewPage();

                // Columns of 10, 80 and 10 put the terms in the middle 80%. The first row is one
                // blank cell spanning all three columns. Colspan goes back to 1 straight after,
                // because every later AddCell would otherwise span the whole row.
                PdfPTable tableBootPage = CreateTable(new float[] { 10, 80, 10 }, 3, 0, "black");
                tableBootPage.DefaultCell.Colspan = 3;
                tableBootPage.AddCell(new Phrase(" ", phraseFontActual));
                tableBootPage.DefaultCell.Colspan = 1;
                tableBootPage.AddCell(new Phrase(" ", phraseFontActual));
                // Row two is spacer, centred heading, spacer. Alignment returns to left before row
                // three, so the terms text is left-aligned.
                tableBootPage.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.CENTER;
                tableBootPage.AddCell(new Phrase("Trade Waste Terms & Conditions of Service", FontFactory.GetFont(ReportFontFamily, 9, Font.BOLD, BaseColor.BLACK)));
                tableBootPage.DefaultCell.HorizontalAlignment = (int)HorizontalAlign.LEFT;
                tableBootPage.AddCell(new Phrase(" ", phraseFontActual));
                tableBootPage.AddCell(new Phrase(" ", phraseFontActual));
                tableBootPage.AddCell(new Phrase(GenerateTermsAndConditions(), FontFactory.GetFont(ReportFontFamily, 9, Font.NORMAL, BaseColor.BLACK)));
                tableBootPage.AddCell(new Phrase(" ", phraseFontActual));

                this.PDFDocument.Add(tableBootPage); //new para Table

                // Page break only between contracts: with three contracts it runs after the first
                // and second, so no empty page follows the last terms page.
                if (i < _contract.Count - 1)
                {
                    PDFDocument.NewPage();
                }
            }
        }



        /// <summary>
        /// Builds the terms as one string. The format string holds placeholders {0} to {27}, each
        /// followed by a line break and most by a blank line, and the 28 arguments supply the
        /// paragraphs in order. Item 0 is empty, so the text opens with a blank line. Items 19 to
        /// 24 run on without blank lines, and two blank lines separate 9 from 10. A placeholder
        /// with no matching argument makes string.Format throw FormatException, so adding a
        /// paragraph needs both a placeholder and an argument.
        /// </summary>
        private string GenerateTermsAndConditions()
        {
            // Braces inside the arguments print as-is; only the format string needs doubled
            // braces. Item 9 carries its own line breaks and deeper indent, so its continuation
            // lines sit under the bullet text.
            string data = string.Format("{0}\r\n" +
                "{1}\r\n" +
                "\r\n" +
                "{2}\r\n" +
                "\r\n" +
                "{3}\r\n" +
                "\r\n" +
                "{4}\r\n" +
                "\r\n" +
                "{5}\r\n" +
                "\r\n" +
                "{6}\r\n" +
                "\r\n" +
                "{7}\r\n" +
                "\r\n"+
                "{8}\r\n" +
                "\r\n" +
                "{9}\r\n" +
                "\r\n" +
                "\r\n" +
                "{10}\r\n" +
                "\r\n" +
                "{11}\r\n" +
                "\r\n" +
                "{12}\r\n" +
                "\r\n"+
                "{13}\r\n"+
                "\r\n"+
                "{14}\r\n" +
                "\r\n"+
                "{15}\r\n" +
                "\r\n"+
                "{16}\r\n"+
                "\r\n" +
                "{17}\r\n" +
                "\r\n" +
                "{18}\r\n" +
                "\r\n" +
                "{19}\r\n"+
                "{20}\r\n"+
                "{21}\r\n"+
                "{22}\r\n"+
                "{23}\r\n"+
                "{24}\r\n"+
                "\r\n" +
                "{25}\r\n" +
                "\r\n" +
                "{26}\r\n" +
                "{27}\r\n",
                "",//0
                "All operations carried out by Northfield Waste Limited will be in full "+
                     "compliance with the Duty of Care (Section 34) of The Environmental Protection "+
                     "Act (1990). The Company carries the status of Registered Waste Carrier for the "+
                     "purposes of the Act (Section 34 (3) D).", //1
                "It is necessary for the Customer to provide Northfield Waste Limited with a description "+
                     "of the waste to be consigned for disposal. Any change of waste description must be "+
                     "notified in advance in order that appropriate Transfer Note documentation can be raised.", //2
                "The customer may not place or cause to be placed in the container(s) any material other than that described on the service agreement.", //3
                "The Customer shall not permit:-", //4
                "     •  Overloading by means of excessive weight or volume, sub-letting or removal of the container", //5
                "     •  Damage or the setting fire to the contents of the container", //6
                "     •  Defacing the container", //7
                "     •  The container(s) being sited on a Public Highway", //8
                "     •  Without prejudice to the foregoing the Customer shall take all reasonable care of the container(s) and the \r\n" +
                     "        Customer will be responsible for any loss of damage (other than reasonable fair wear & tear) to containers\r\n"+
                     "        while situated at the premises required by the customer.", //9
               "The Customer shall indemnify Northfield Waste Limited in respect of all claims arising out of the fault of the Customer.", //10
               "The container(s) remain(s) the property of Northfield Waste Limited & the Customer shall be responsible for providing adequate insurance cover for all & any container(s)"+
                     " supplied.", //11
                "The Service Agreement is for the period indicated (‘Agreement Period’) and shall be renewed automatically for one year periods without further notice by the parties, "+
                     "but may be terminated at any anniversary of the commencement date by either party giving to the other 90 days written notice prior to the anniversary.", //12
                "Should the Customer propose to cancel the agreement before the expressed anniversary date (including any successive periods referred to above) the Customer shall pay "+
                     "by way of “damages” to Northfield Waste Limited a sum of money calculated to be the monthly loss of business income multiplied by the number of remaining months of the (‘Agreement Period’)", //13
                "The prices are Nett and exclusive of VAT but are inclusive of Landfill Tax Levy.", //14
                "Where the weight of a container(s) exceeds the permitted weight stated on the Service Agreement, Northfield Waste Limited may charge the Customer a surcharge. ", //15
                "Northfield Waste Limited reserve the right to increase their prices should they receive increases in charges beyond their control to their operating or "+
                     "administrative costs.", //16
                "All payments due shall be paid within 30 days of the date marked on our invoice.", //17
                "Northfield Waste Limited reserve the right to suspend all service in the event of non-payment of invoices by the Customer.", //18
                "The Customer will provide and maintain a suitable area at their premises for the siting of the container(s) and safe means of access and egress for the servicing of them.", //19
                "The Customer shall be wholly responsible for the safety of all employees and agents of Northfield Waste Limited entering the Customer’s premises for the purpose of "+
                     "servicing their container(s).", //20
                "If our vehicle leaves the public highway at the request or instruction of the Customer in order to access the container(s) the driver of the vehicle shall be deemed to be "+
                     "under the control of the Customer and the Customer shall indemnify Northfield Waste Limited in respect of any losses, costs, claims, damages or expenses Northfield Waste Limited may "+
                     "sustain whether as a result of damage to the vehicle(s) themselves or the property of the Customer or of Third Parties.", //21
                "The driver/operative of the vehicle may in their absolute discretion refuse (temporarily) to service a Customer’s premises if there is a reason that the proposed ‘working area’ "+
                     "is unsafe or likely to cause damage to the vehicle or property or both.", //22
                "Northfield Waste Limited shall endeavour to service the Customer’s requirements on the scheduled day but shall not be liable for late performance or delay in performance "+
                     "and they reserve the right to re-schedule the service to the earliest opportunity without prior notice to the Customer. Late performance or delay in service shall not "+
                     "entitle the Customer to rescind the Agreement.", //23
                "Both parties agree that it is not always practical to issue transaction tickets or obtain signatures for services performed and therefore the Customer accepts the records kept by "+
                     "Northfield Waste Limited of services provided as being adequate proof of service.", //24
                "Recycling materials later deemed to be general waste due to contamination will be handled and charged as general waste.", //25
                "This agreement may also be subject to our General Waste Terms and Conditions which are available on request from Northfield Waste Limited.", // 26
                "This agreement shall be governed by the laws of England and prosecuted in an English Court of Law."//27
                );
            return data;

        }

        /// <summary>
        /// Zero padding and border widths on the default cell and both content cells leave all
        /// visible borders to the tables nested inside them.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMain.WidthPercentage = 100f;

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
            dtMainBottom = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100f;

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
