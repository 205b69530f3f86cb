/*
 * Renders a landscape A4 pre-invoicing PDF into an in-memory stream, one section per account, each
 * with a bold heading line and a transaction table whose columns depend on a one-letter layout
 * code and, for layouts C and D, on the client. The constructor must run first: it creates the
 * document, the memory stream and the writer that binds them, and installs the page-event handler
 * that draws a header and footer on every page. GeneratePDF is the entry point; it opens the
 * document, writes the optional description, the parameter pairs and an optional graph, passes the
 * account list to GenerateReportData, then closes the document and returns the stream. Every money
 * cell in the tables goes through MakeCurrencyString, which formats in the current culture and
 * swaps the local currency symbol for the transaction's own.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Data;
using FenbeNia.Invoice;
using Zalronia.Core;
using AccountOutFixed = FenbeNia.Invoice.InvoiceHelper.AccountOutFixed;
using TransactionOut = FenbeNia.Invoice.InvoiceHelper.TransactionOut;

namespace Zalronia.Reporting.Finance
{
    /// <summary>
    /// Members such as PDFDocument, DocumentMemoryStream, CloseStream, ReportTitle,
    /// ReportDescription, ReportGraph and CreateTable are not declared here, so they come from
    /// PDFBase; this class fills them in and drives them.
    /// </summary>
    public class PDFPreInvoicingReport : PDFBase
    {
        /// <summary>
        /// GeneratePDF replaces this with its argument on every call. Each pair is printed once as
        /// "Key : Value" in the dictionary's enumeration order, so {"Site" : "North"} prints "Site
        /// : North" followed by five spaces.
        /// </summary>
        public Dictionary<string, string> ReportParamaters
        {
            get;
            set;
        }

        public Dictionary<int, string> ReportDataHeaders
        {
            get;
            set;
        }

        public Dictionary<int, string> ReportDataFooters
        {
            get;
            set;
        }

        public string ReportDataHeader
        {
            get;
            set;
        }
        /// <summary>
        /// Writer that streams the document's pages into DocumentMemoryStream; the constructor sets
        /// its page events and its stream-closing flag before the document is opened.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Copied from GeneratePDF's argument on each call; when true, GenerateReportData requests
        /// a new page after every account, the last one included.
        /// </summary>
        Boolean BreakOnAccount = false;
        BaseColor textColor = BaseColor.BLACK;
        //To add header and footer we have to Afix Header and Footer as shown below
   


        public PDFPreInvoicingReport(int paddingLeft, int paddingTop,
                         int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // PageSize.A4.Rotate() gives landscape A4. iTextSharp's Document takes margins as
            // left, right, top, bottom, so the arguments are passed in that order rather than this
            // constructor's left, top, right, bottom order.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // GetInstance registers the writer with the document; this has to happen before Open
            // so that everything added later is written into the memory stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Installed before the document is opened, so the very first page also gets its header
            // and footer.
            pdfWrite.PageEvent = new itsEvents();
            // The flag is stored both on the report and on the writer: when true, closing the
            // document also closes the memory stream; when false the stream stays open, and
            // GeneratePDF reads the stored copy to decide whether to rewind it.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Page-event hooks the writer calls for every page, including pages started because a
        /// table spilled over or because NewPage was called. They receive only the document and
        /// writer, not this report object.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Runs as each page begins, so the header is drawn before any table rows land on that
            /// page.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page is finished, so the footer is drawn after that page's content.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }



        }

        /// <summary>
        /// formatOutput selects the table layout; only the letters A to G produce a table, and any
        /// other value still prints each account heading with no table beneath it. clientCode
        /// changes only layouts C and D. The returned stream is the one created by the constructor,
        /// holding the PDF that Close flushed into it.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<AccountOutFixed> data,
                                        Dictionary<string, string> reportParamaters, bool breakOnAccount, string formatOutput, ClientCode clientCode)
        {

            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            this.BreakOnAccount = breakOnAccount;

            //Open the document for writing
            this.PDFDocument.Open();

            // A description is followed by two newlines, so the parameter line starts clear of it.
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Each pair is added as a Chunk, not a Paragraph, so all pairs run along one line and
            // wrap together. The dictionary must not be null, since Count is read here; an empty
            // one prints nothing.
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> obj in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(obj.Key + " : " + obj.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // This blank paragraph ends the run of parameter chunks and leaves space before the
            // graph or the first account; it is left out when neither a description nor parameters
            // were printed.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // ScalePercent changes the image object itself, placing it at 60 percent of its
                // natural size.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }


            //Process report data
            GenerateReportData(data, formatOutput, clientCode);

            //Close the document
            this.PDFDocument.Close();


            // The stream is rewound only when the writer left it open; once closed, a MemoryStream
            // no longer allows its Position to be set.
            if (this.CloseStream == false)
            {
                // Position 0 lets the caller read the whole PDF from its first byte without
                // seeking.
                this.DocumentMemoryStream.Position = 0;
            }


            //Return the memory stream
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// To Process the report data appropriately
        /// </summary>
        private void GenerateReportData(List<AccountOutFixed> data, string formatOutput, ClientCode clientCode)
        {
            try
            {
                // Counts the accounts processed so far, so the spacer paragraph after each account
                // can be skipped after the last one.
                int counter = 0;

                // Accounts are written in list order; each gets its heading table, then at most
                // one layout table, then optional spacing and an optional page break. An empty
                // list adds no content between the parameters and Close.
                foreach (AccountOutFixed account in data)
                {
                    counter++;
                    // A one-column, full-width table carries the account heading line.
                    PdfPTable tableAccountHead = CreateTable(new float[] { 100 }, 4, 0, "none");


                    // Net Total is concatenated in its default string form, not passed through
                    // MakeCurrencyString. For example, an account named X with 3 transactions
                    // whose Total prints as 120.5 reads "Account: X,    No of Transactions: 3,
                    // Net Total: 120.5".
                    PdfPCell AccountHeadingCell = new PdfPCell(new Phrase(
                                  "Account: " + account.AccountName + ",    No of Transactions: " + account.Count.ToString() + ",    Net Total: " + account.Total
                                  , FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    AccountHeadingCell.Colspan = 14;
                    AccountHeadingCell.BorderWidth = 0;
                    // The heading cell is borderless and padded by 10 on every side, so it stands
                    // apart from the table below it.
                    AccountHeadingCell.Padding = 10;
                    tableAccountHead.AddCell(AccountHeadingCell);
                    tableAccountHead.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                    PDFDocument.Add(tableAccountHead);



                    // Both fonts are rebuilt for each account; fontHeading is used only by layout
                    // G, while dataRowStyle styles every data cell in every layout.
                    Font fontHeading = FontFactory.GetFont("Helvetica", 7.5F, Font.BOLD, BaseColor.BLACK);
                    Font dataRowStyle = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    // The match is exact and case-sensitive, so "a" or " A" gets no table.
                    switch (formatOutput)
                    {
                        case "A":

                            // Sixteen relative widths give sixteen columns, and SetWidths repeats
                            // the same sixteen values. Each transaction fills two rows: sixteen
                            // detail cells, then a sixteen-column summary row.
                            PdfPTable tableA = CreateTable(new float[] { 8, 10, 6, 10, 10, 10, 10, 10, 10, 7, 10, 10, 10, 10, 10, 10 }, 4, 0.4F, "black");
                            // The table spans 98 percent of the width between the page margins.
                            tableA.WidthPercentage = 98;
                            tableA.SetWidths(new float[] { 8, 10, 6, 10, 10, 10, 10, 10, 10, 7, 10, 10, 10, 10, 10, 10 });
                            tableA.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                            // The sixteen bold headings form the first row; their order must match
                            // the order in which the loop below adds each transaction's cells, or
                            // values land under the wrong heading.
                            tableA.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Add No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Vehicle", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Product Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Product Description", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("WasteType", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Zone", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("VATCode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("VATRate", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableA.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                            // A transaction with no data in a field still gets its cell, which
                            // keeps every following cell in its column.
                            foreach (TransactionOut transaction in account.Transactions)
                            {

                                // AddCell with a bare Phrase copies DefaultCell's settings, so
                                // this alignment applies to every cell added below for this
                                // transaction.
                                tableA.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                                tableA.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.AddressNo, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.Outlet, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.Vehicle, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.ProductDesc, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.WasteType, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.Zone, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.UnitofSale, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.VATCode, dataRowStyle));
                                tableA.AddCell(new Phrase(transaction.VATRate, dataRowStyle));
                                // Only PPU and Nett are formatted as money; every other field is
                                // printed as stored on the transaction.
                                tableA.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                tableA.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));

                                // The summary row repeats the ticket, then an address cell
                                // spanning 9 columns, then three label and value pairs: 1 + 9 + 6
                                // = 16 cells, exactly one row. Changing the span or the pairs
                                // without keeping that sum at 16 shifts every later cell out of
                                // its column.
                                tableA.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                PdfPCell AddressHead1 = new PdfPCell(new Phrase(transaction.Address, dataRowStyle));
                                AddressHead1.Colspan = 9;
                                // All borders are cleared except a 0.4 rule along the bottom,
                                // which underlines the address.
                                AddressHead1.BorderWidth = 0;
                                AddressHead1.BorderWidthBottom = 0.4F;
                                tableA.AddCell(AddressHead1);
                                tableA.AddCell(new Phrase(new Phrase("Net Weight", dataRowStyle)));
                                // NetWeight is written with ToString, so it uses the current
                                // culture's number format and gets no currency treatment.
                                tableA.AddCell(new Phrase(transaction.NetWeight.ToString(), dataRowStyle));
                                tableA.AddCell(new Phrase(new Phrase("Time on site", dataRowStyle)));
                                tableA.AddCell(new Phrase(transaction.TimeOnSite, dataRowStyle));
                                tableA.AddCell(new Phrase(new Phrase("Time off site", dataRowStyle)));
                                tableA.AddCell(new Phrase(transaction.TimeOffSite, dataRowStyle));
                            }
                            // The table goes into the document only after all its rows are built;
                            // iTextSharp then lays it out and carries it over page breaks.
                            PDFDocument.Add(tableA);
                            break;


                        case "B":

                            // Thirteen columns with one row per transaction and no summary row;
                            // the widest column, 20, is the eighth one, which holds Address.
                            PdfPTable tableB = CreateTable(new float[] { 10, 10, 6, 10, 10, 10, 10, 20, 10, 10, 10, 10, 10 }, 4, 0.4F, "black");
                            tableB.WidthPercentage = 98;
                            tableB.SetWidths(new float[] { 10, 10, 6, 10, 10, 10, 10, 20, 10, 10, 10, 10, 10 });
                            tableB.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                            // Thirteen headings in the same order as the thirteen cells each
                            // transaction adds below; this layout adds Haulier Ref and drops
                            // Vehicle, Waste Type, Zone and Unit.
                            tableB.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Add No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Haulier Ref", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("VATCode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("VATRate", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableB.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                            // Each pass adds exactly thirteen cells, which closes one row per
                            // transaction.
                            foreach (TransactionOut transaction in account.Transactions)
                            {

                                tableB.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                                tableB.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.AddressNo, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.Outlet, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.HaulierRef, dataRowStyle));
                                // Address is printed as the single Address field, without the
                                // other address lines or the postcode.
                                tableB.AddCell(new Phrase(transaction.Address, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.VATCode, dataRowStyle));
                                tableB.AddCell(new Phrase(transaction.VATRate, dataRowStyle));
                                tableB.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                tableB.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));
                            }
                            // An account with no transactions still gets this table, holding only
                            // its heading row.
                            PDFDocument.Add(tableB);
                            break;

                        case "C":

                            // The default 16-column table for layout C is built first. The
                            // GalnotraFlic branch replaces it with a 15-column table, so the header
                            // and row code below must follow the same client switch.
                            PdfPTable tableC = CreateTable(new float[] { 10, 10, 6, 10, 10, 10, 10, 10, 10, 20, 12, 7, 7, 7, 10, 10 }, 4, 0.4F, "black");

                            switch (clientCode)
                            {
                                case ClientCode.GalnotraFlic:

                                    // The GalnotraFlic layout drops Add No, Zone and Postcode and
                                    // adds Invoice Notes and Vehicle Reg. This gives 15 columns,
                                    // matching the 15 cells written per row below.
                                    tableC = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 17, 20, 9, 7, 7, 7, 10, 10 }, 4, 0.4F, "black");
                                    // Width and alignment are set after the replacement, so they
                                    // apply to the table that is actually filled and added.
                                    tableC.WidthPercentage = 98;
                                    // SetWidths needs 15 entries here; the widths 17 and 20 go to
                                    // Invoice Notes and Address.
                                    tableC.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 17, 20, 9, 7, 7, 7, 10, 10 });
                                    tableC.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                                    tableC.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                                    tableC.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("WasteType", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Invoice Notes", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Vehicle Reg.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("VAT.C", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("VAT.R", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                                    break;

                                // Keeps the 16-column table created above; the same sixteen widths
                                // are set again, with the 20 and 12 columns holding Address and
                                // Postcode.
                                default:

                                    tableC.WidthPercentage = 98;
                                    tableC.SetWidths(new float[] { 10, 10, 6, 10, 10, 10, 10, 10, 10, 20, 12, 7, 7, 7, 10, 10 });
                                    tableC.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                                    tableC.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Add No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("WasteType", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Zone", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Postcode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("VAT.C", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("VAT.R", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    tableC.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                                    break;
                            }

                            // The row switch tests the same clientCode as the heading switch, so
                            // each transaction writes as many cells as the heading row: 15 for
                            // GalnotraFlic, 16 for every other client.
                            foreach (TransactionOut transaction in account.Transactions)
                            {

                                switch (clientCode)
                                {
                                    case ClientCode.GalnotraFlic:

                                        tableC.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        tableC.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Outlet, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.UnitofSale, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.WasteType, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.InvoiceNotes, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Address, dataRowStyle));
                                        // transaction.Vehicle fills the column headed "Vehicle
                                        // Reg.".
                                        tableC.AddCell(new Phrase(transaction.Vehicle, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.VATCode, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.VATRate, dataRowStyle));
                                        tableC.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                        tableC.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));
                                        break;

                                    default:
                                        tableC.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        tableC.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                        // Add No, Zone and Postcode appear here in the same
                                        // positions as their headings in the default branch above.
                                        tableC.AddCell(new Phrase(transaction.AddressNo, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Outlet, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.UnitofSale, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.WasteType, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Zone, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Address, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.AddressPostcode, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.VATCode, dataRowStyle));
                                        tableC.AddCell(new Phrase(transaction.VATRate, dataRowStyle));
                                        tableC.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                        tableC.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));

                                        break;
                                }

                            }
                            PDFDocument.Add(tableC);
                            break;
                        case "D":
                            // Layout D has 9 columns, or 12 for RenvolixIreland. The three extra
                            // columns are Account Code, Postcode and Unit. Each of the three extra
                            // headings and each of the three extra row cells must stay guarded by
                            // the same client check, or the row no longer lines up with the
                            // headings.
                            PdfPTable tableD = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4F, "black");
                            tableD.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                            // The 12-column table is built before WidthPercentage and alignment
                            // are set below, so those settings reach whichever table is used.
                            if (clientCode == ClientCode.RenvolixIreland)
                            {
                                tableD = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4F, "black");
                                tableD.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                            }
                            tableD.WidthPercentage = 98;
                            tableD.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                            tableD.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableD.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            if (clientCode == ClientCode.RenvolixIreland)
                            {
                                // For RenvolixIreland the three extra headings sit as follows:
                                // Account Code after Date, Postcode after Address, and Unit before
                                // Quantity; the row cells below follow the same positions.
                                tableD.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            }
                            tableD.AddCell(new Phrase("Account", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableD.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            if (clientCode == ClientCode.RenvolixIreland)
                            {
                                tableD.AddCell(new Phrase("Postcode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            }
                            tableD.AddCell(new Phrase("Cust Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableD.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            if (clientCode == ClientCode.RenvolixIreland)
                            {
                                tableD.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            }
                            tableD.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableD.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                            tableD.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                            // Layout D has no VAT columns; each row ends with Quantity, PPU and
                            // Nett.
                            foreach (TransactionOut transaction in account.Transactions)
                            {
                                tableD.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                tableD.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                tableD.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                if (clientCode == ClientCode.RenvolixIreland)
                                {
                                    // Account Code comes from the account rather than the
                                    // transaction, so it repeats unchanged on every row of one
                                    // account's table.
                                    tableD.AddCell(new Phrase(account.AccountCode, dataRowStyle));
                                }
                                // The Account column prints the transaction's own Account field,
                                // while the heading above uses the account's AccountName.
                                tableD.AddCell(new Phrase(transaction.Account, dataRowStyle));
                                tableD.AddCell(new Phrase(transaction.Address, dataRowStyle));
                                if (clientCode == ClientCode.RenvolixIreland)
                                {
                                    tableD.AddCell(new Phrase(transaction.AddressPostcode, dataRowStyle));
                                }
                                tableD.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                tableD.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                if (clientCode == ClientCode.RenvolixIreland)
                                {
                                    tableD.AddCell(new Phrase(transaction.UnitofSale, dataRowStyle));
                                }
                                tableD.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                tableD.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));

                                tableD.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));
                            }
                            PDFDocument.Add(tableD);
                            break;
                        case "E":
                            // Same sixteen widths and headings as the default layout C, but the
                            // rows below are aggregates of several transactions rather than one
                            // row per transaction.
                            PdfPTable tableE = CreateTable(new float[] { 10, 10, 6, 10, 10, 10, 10, 10, 10, 20, 12, 7, 7, 7, 10, 10 }, 4, 0.4F, "black");

                            tableE.WidthPercentage = 98;
                            tableE.SetWidths(new float[] { 10, 10, 6, 10, 10, 10, 10, 10, 10, 20, 12, 7, 7, 7, 10, 10 });
                            tableE.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                            tableE.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Add No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("WasteType", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Zone", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Postcode", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("VAT.C", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("VAT.R", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            tableE.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                            // The transactions are copied into a list once before grouping.
                            var transactionList = account.Transactions.ToList();
                            // Transactions share a row only when all sixteen key fields are equal;
                            // a difference in any of them, including PPU and ProductDesc, which
                            // the table never prints, yields a separate row. GroupBy returns
                            // groups in the order their first transaction appears.
                            var groupedList = transactionList.GroupBy(a => new
                            {
                                a.Date,
                                a.Product,
                                a.ProductDesc,
                                a.WasteType,
                                a.Outlet,
                                a.UnitofSale,
                                a.Zone,
                                a.PPU,
                                a.PPUValue,
                                a.CurrencySymbol,
                                a.CustomerOrderNo,
                                a.AddressNo,
                                a.Address,
                                a.AddressPostcode,
                                a.VATCode,
                                a.VATRate
                            }).Select(g => new
                            {
                                Date = g.Key.Date,
                                Product = g.Key.Product,
                                ProductDesc = g.Key.ProductDesc,
                                WasteType = g.Key.WasteType,
                                Outlet = g.Key.Outlet,
                                Unit = g.Key.UnitofSale,
                                Zone = g.Key.Zone,
                                CustomerOrderNo = g.Key.CustomerOrderNo,
                                PPU = g.Key.PPU,
                                PPUValue = g.Key.PPUValue,
                                CurrencySymbol = g.Key.CurrencySymbol,
                                Address = g.Key.Address,
                                AddressNo = g.Key.AddressNo,
                                AddressPostcode = g.Key.AddressPostcode,
                                Qty = g.Count(),
                                VATCode = g.Key.VATCode,
                                VATRate = g.Key.VATRate,
                                Total = g.Sum(a => a.TotalValue)
                            });
                            // Qty is the number of merged transactions, not a sum of their
                            // quantities, and Total sums TotalValue. Example: three transactions
                            // with identical key fields and TotalValue 40 each give one row with
                            // Qty 3 and Total 120. OrderBy is stable, so groups with the same Date
                            // keep their first-appearance order.
                            foreach (var transaction in groupedList.OrderBy(a => a.Date))
                            {
                                tableE.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                // One grouped row can cover several tickets, so the ticket column
                                // shows a dash instead of a number.
                                tableE.AddCell(new Phrase("-", dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.AddressNo, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.Outlet, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.Unit, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.WasteType, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.Zone, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.Address, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.AddressPostcode, dataRowStyle));
                                // Qty is an integer count, printed with ToString.
                                tableE.AddCell(new Phrase(transaction.Qty.ToString(), dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.VATCode, dataRowStyle));
                                tableE.AddCell(new Phrase(transaction.VATRate, dataRowStyle));
                                tableE.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                // The summed Total goes through the same currency formatting as
                                // Nett does in the per-transaction layouts.
                                tableE.AddCell(new Phrase(MakeCurrencyString(transaction.Total, transaction.CurrencySymbol), dataRowStyle));
                            }
                            PDFDocument.Add(tableE);
                            break;

                        case "F":

                            // The same 8-point bold Helvetica that the other layouts build inline,
                            // created once here and shared by all fifteen headings.
                            Font fontHeadingF = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                            // Fifteen columns; the 13-wide third column holds the joined address,
                            // and each transaction again fills two rows.
                            PdfPTable tableF = CreateTable(new float[] { 8, 8, 13, 10, 10, 8, 10, 10, 7, 10, 8, 9, 10, 10, 10 }, 4, 0.4F, "black");
                            tableF.WidthPercentage = 98;
                            tableF.SetWidths(new float[] { 8, 8, 13, 10, 10, 8, 10, 10, 7, 10, 8, 9, 10, 10, 10 });
                            tableF.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                            tableF.AddCell(new Phrase("Ticket No", fontHeadingF));
                            tableF.AddCell(new Phrase("Date", fontHeadingF));
                            tableF.AddCell(new Phrase("Address", fontHeadingF));
                            tableF.AddCell(new Phrase("Customer Order No", fontHeadingF));
                            tableF.AddCell(new Phrase("Outlet", fontHeadingF));
                            tableF.AddCell(new Phrase("Vehicle", fontHeadingF));
                            tableF.AddCell(new Phrase("Product", fontHeadingF));
                            tableF.AddCell(new Phrase("WasteType", fontHeadingF));
                            tableF.AddCell(new Phrase("Zone", fontHeadingF));
                            tableF.AddCell(new Phrase("Unit", fontHeadingF));
                            tableF.AddCell(new Phrase("Quantity", fontHeadingF));
                            tableF.AddCell(new Phrase("VATCode", fontHeadingF));
                            tableF.AddCell(new Phrase("VATRate", fontHeadingF));
                            tableF.AddCell(new Phrase("PPU", fontHeadingF));
                            tableF.AddCell(new Phrase("Nett", fontHeadingF));

                            foreach (TransactionOut transaction in account.Transactions)
                            {

                                // Up to eight address parts are gathered in a fixed order,
                                // skipping any that are null, empty or only whitespace, so the
                                // joined text has no empty segments or doubled commas. If only
                                // AddressNo, Address and AddressTown are filled, the cell shows
                                // those three joined by ", "; if none are filled, the cell is
                                // empty.
                                List<string> addressParts = new List<string> { };

                                if (!String.IsNullOrWhiteSpace(transaction.AddressNo))
                                {
                                    addressParts.Add(transaction.AddressNo);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.Address))
                                {
                                    addressParts.Add(transaction.Address);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.AddressLine1))
                                {
                                    addressParts.Add(transaction.AddressLine1);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.AddressLine2))
                                {
                                    addressParts.Add(transaction.AddressLine2);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.AddressLine3))
                                {
                                    addressParts.Add(transaction.AddressLine3);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.AddressLine4))
                                {
                                    addressParts.Add(transaction.AddressLine4);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.AddressTown))
                                {
                                    addressParts.Add(transaction.AddressTown);
                                }
                                if (!String.IsNullOrWhiteSpace(transaction.AddressPostcode))
                                {
                                    addressParts.Add(transaction.AddressPostcode);
                                }

                                tableF.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                                tableF.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                // string.Join on an empty list gives an empty string, so a
                                // transaction with no address data still adds its cell and the row
                                // stays aligned.
                                tableF.AddCell(new Phrase(string.Join(", ", addressParts), dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.CustomerOrderNo, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.Outlet, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.Vehicle, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.WasteType, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.Zone, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.UnitofSale, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.VATCode, dataRowStyle));
                                tableF.AddCell(new Phrase(transaction.VATRate, dataRowStyle));
                                tableF.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                tableF.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));

                                // The summary row holds the ticket, an address cell spanning 8
                                // columns, and three label and value pairs: 1 + 8 + 6 = 15, one
                                // full row. This address cell shows only transaction.Address, not
                                // the joined text in the detail row.
                                tableF.AddCell(new Phrase(transaction.Ticket, dataRowStyle));
                                PdfPCell AddressHead2 = new PdfPCell(new Phrase(transaction.Address, dataRowStyle));
                                AddressHead2.Colspan = 8;
                                AddressHead2.BorderWidth = 0;
                                AddressHead2.BorderWidthBottom = 0.4F;
                                tableF.AddCell(AddressHead2);
                                tableF.AddCell(new Phrase(new Phrase("Net Weight", dataRowStyle)));
                                tableF.AddCell(new Phrase(transaction.NetWeight.ToString(), dataRowStyle));
                                tableF.AddCell(new Phrase(new Phrase("Time on site", dataRowStyle)));
                                tableF.AddCell(new Phrase(transaction.TimeOnSite, dataRowStyle));
                                tableF.AddCell(new Phrase(new Phrase("Time off site", dataRowStyle)));
                                tableF.AddCell(new Phrase(transaction.TimeOffSite, dataRowStyle));
                            }
                            PDFDocument.Add(tableF);
                            break;

                        case "G":

                            // new float[11] is all zeros and only fixes the column count at 11;
                            // SetWidths then supplies the real relative widths, and it must keep
                            // 11 entries. This table is created with different CreateTable
                            // arguments from the other layouts.
                            PdfPTable tableG = CreateTable(new float[11], 3, 0, "none");
                            tableG.WidthPercentage = 98;
                            tableG.SetWidths(new float[] { 6, 10, 8, 6, 20, 5, 8, 8, 8, 8, 8 });
                            tableG.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                            tableG.AddCell(new Phrase("Date", fontHeading));
                            tableG.AddCell(new Phrase("Product", fontHeading));
                            tableG.AddCell(new Phrase("Unit", fontHeading));
                            // Colspan set on DefaultCell is copied into every cell added from a
                            // Phrase, so Address spans two columns, and it is reset to 1 straight
                            // after so later headings do not widen. The heading row is 3 + 2 + 1 +
                            // 5 = 11 columns.
                            tableG.DefaultCell.Colspan = 2;
                            tableG.AddCell(new Phrase("Address", fontHeading));
                            tableG.DefaultCell.Colspan = 1;
                            tableG.AddCell(new Phrase("Ticket", fontHeading));

                            //RightAlign
                            tableG.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                            // The right alignment set just above stays in force for all five
                            // numeric headings.
                            tableG.AddCell(new Phrase("Qty", fontHeading));
                            tableG.AddCell(new Phrase("Unit Price", fontHeading));
                            tableG.AddCell(new Phrase("Net", fontHeading));
                            tableG.AddCell(new Phrase("VAT", fontHeading));
                            tableG.AddCell(new Phrase("Total", fontHeading));

                            // Each transaction adds 11 plain cells, one row; AddressNo and Address
                            // fill the two columns under the double-width Address heading.
                            foreach (TransactionOut transaction in account.Transactions)
                            {
                                // Alignment goes back to left at the start of each row because the
                                // previous row, or the heading row, ended right-aligned.
                                tableG.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                                tableG.AddCell(new Phrase(transaction.Date, dataRowStyle));
                                tableG.AddCell(new Phrase(transaction.Product, dataRowStyle));
                                tableG.AddCell(new Phrase(transaction.UnitofSale, dataRowStyle));
                                tableG.AddCell(new Phrase(transaction.AddressNo, dataRowStyle));
                                tableG.AddCell(new Phrase(transaction.Address, dataRowStyle));
                                tableG.AddCell(new Phrase(transaction.Ticket, dataRowStyle));

                                //Right Align
                                tableG.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                // The five numeric cells are right-aligned to match their
                                // headings.
                                tableG.AddCell(new Phrase(transaction.Quantity, dataRowStyle));
                                tableG.AddCell(new Phrase(MakeCurrencyString(transaction.PPUValue, transaction.CurrencySymbol), dataRowStyle));
                                tableG.AddCell(new Phrase(MakeCurrencyString(transaction.Nett, transaction.CurrencySymbol), dataRowStyle));
                                // Alone among the layouts, G also shows VAT and Gross for each
                                // transaction.
                                tableG.AddCell(new Phrase(MakeCurrencyString(transaction.Vat, transaction.CurrencySymbol), dataRowStyle));
                                tableG.AddCell(new Phrase(MakeCurrencyString(transaction.Gross, transaction.CurrencySymbol), dataRowStyle));
                            }

                            // Totals row: one empty cell spanning the six text columns, then five
                            // right-aligned sums under the numeric headings, 6 + 5 = 11.
                            tableG.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                            tableG.DefaultCell.Colspan = 6;
                            tableG.AddCell(new Phrase(""));

                            // Colspan returns to 1 before the sums; left at 6, the first sum would
                            // span six columns and the row would overflow the table.
                            tableG.DefaultCell.Colspan = 1;
                            tableG.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                            // Quantities are summed from QuantityValue and shown with three
                            // decimals, so 1.5 and 2.25 give "3.750". The four money totals use
                            // {0:C} directly rather than MakeCurrencyString, so they show the
                            // current culture's currency symbol whatever each transaction's
                            // CurrencySymbol is.
                            tableG.AddCell(new Phrase(string.Format("{0:F3}", account.Transactions.Sum(a => a.QuantityValue)), fontHeading));
                            tableG.AddCell(new Phrase(string.Format("{0:C}", account.Transactions.Sum(a => a.PPUValue)), fontHeading));
                            tableG.AddCell(new Phrase(string.Format("{0:C}", account.Transactions.Sum(a => a.Nett)), fontHeading));
                            tableG.AddCell(new Phrase(string.Format("{0:C}", account.Transactions.Sum(a => a.Vat)), fontHeading));
                            tableG.AddCell(new Phrase(string.Format("{0:C}", account.Transactions.Sum(a => a.Gross)), fontHeading));
                            PDFDocument.Add(tableG);

                            break;


                    }

                    // Spacing appears between accounts only: with three accounts it follows the
                    // first and second but not the third.
                    if (counter != data.Count)
                    {
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // With breaking on, each account's table is followed by a new-page request, so
                    // the next account's heading starts at the top of a fresh page.
                    if (BreakOnAccount == true)
                    {
                        PDFDocument.NewPage();
                    }
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // throw; rethrows the original exception with its stack trace, so GeneratePDF's
                // caller sees it and GeneratePDF never reaches Close for that call.
                throw;
            }
        }

        /// <summary>
        /// Null counts as zero, so a missing amount prints as a zero value in the local currency
        /// format.
        /// </summary>
        protected string MakeCurrencyString(decimal? d, string currency)
        {
            // The value is written out as text with the current culture and parsed back with the
            // same culture in the string overload, so it survives the round trip.
            return this.MakeCurrencyString((d ?? 0).ToString(), currency);
        }

        /// <summary>
        /// Formats text as currency in the current culture, then swaps the local currency symbol
        /// for the given one. If GetLocalCurrency returns "£" and the culture formats 12.5 as
        /// "£12.50", passing "€" gives "€12.50"; separators and decimal places stay those of the
        /// local culture.
        /// </summary>
        protected string MakeCurrencyString(string text, string currency)
        {
            string ret = text;
            // Read on every call; its text is what gets replaced, so the swap takes effect only
            // when that exact text appears in the culture's formatted output.
            string localCurrency = FenbeNia.Finance.CurrencyHelper.GetLocalCurrency();

            // Text Convert.ToDecimal cannot parse leaves value at 0 and the exception is
            // swallowed, so bad input prints as a zero amount instead of failing; null text also
            // converts to 0.
            decimal value = 0;
            try
            {
                value = Convert.ToDecimal(text);
            }
            catch { }
            try
            {
                // ret is overwritten with the formatted amount before any replacement, so if
                // Replace throws, for example because localCurrency is null or empty, the catch
                // leaves ret holding the local-format amount.
                ret = string.Format("{0:C}", value);
                // No swap happens when currency is null, empty or already equal to the local
                // symbol.
                if (!string.IsNullOrEmpty(currency) && currency != localCurrency)
                {
                    ret = ret.Replace(localCurrency, currency);
                }
            }
            catch { }

            // ret still holds the raw input text only if formatting itself threw.
            return ret;
        }

    }
}
