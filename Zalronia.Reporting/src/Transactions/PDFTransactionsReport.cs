/*
 * Builds a landscape A4 PDF of transaction rows in an in-memory stream, in one of two layouts
 * chosen by OutputFormat. The constructor ties a PdfWriter and a page-event handler to the
 * document and stream. GeneratePDF then opens the document, writes the description, parameters and
 * any graph, passes the rows to GenerateReportData, and closes the document. Format "B" nests the
 * rows by account, then address, then product, with one table per account and a totals row per
 * product. Any other value prints all rows in one flat table.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static FenbeNia.Transactions.TransactionReportHelper;

namespace Zalronia.Reporting.Transactions
{

    public class PDFTransactionsReport : PDFBase
    {

        /// <summary>
        /// Each instance has its own writer. The page events pass their own writer to
        /// RenderHeader.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Read by GenerateReportData. "B" selects the grouped layout; any other value, null
        /// included, selects the flat one.
        /// </summary>
        public string OutputFormat { get; set; }


        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Margins reach Document in its left, right, top, bottom order, which is why paddingRight
        /// precedes paddingTop.
        /// </summary>
        public PDFTransactionsReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents() as IPdfPageEvent;
            // True lets the writer close DocumentMemoryStream when the document closes. False
            // leaves the stream open for reading.
            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// reportParamaters must be non-null, because its Count is read below. ReportDescription
        /// and ReportGraph come from the base class and appear only if set before this call.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionReportSlimOut> data, Dictionary<string, string> reportParamaters, string outputFormat)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            OutputFormat = outputFormat;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }


            // Parameters run inline as "key : value" chunks, each followed by five spaces. The
            // blank paragraph below ends that line.
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }

            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            //Add report Data
            GenerateReportData(data);


            PDFDocument.Close();

            // Position can only be reset on an open MemoryStream, so the stream is rewound only
            // when the writer did not close it.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0L;
            }

            return DocumentMemoryStream;
        }



        /// <summary>
        /// Any exception is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<TransactionReportSlimOut> data)
        {

            try
            {
                Font fontBolder = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                Font fontBold = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);

                PDFDocument.Add(new Paragraph(" "));

                // The comparison is ordinal and case-sensitive, so "b" falls through to the flat
                // layout.
                if (OutputFormat == "B")
                {
                    // Each distinct AccountId gets its own table, which is added to the document
                    // once all its addresses and products are written.
                    var accountIds = data.Select(a => a.AccountId).Distinct();

                    foreach (var accountId in accountIds)
                    {
                        // The twelve weights sum to 119, so Product (15) takes about 13% of a
                        // table spanning 98% of the width between the margins. Every full-width
                        // cell below uses Colspan 12 to match.
                        PdfPTable table = CreateTable(new float[] { 7f, 10f, 7f, 5f, 10f, 10f, 15f, 10f, 15f, 10f, 10f, 10f }, 4f, 0.4f, "black");

                        //define a table
                        table.SetWidths(new float[] { 7f, 10f, 7f, 5f, 10f, 10f, 15f, 10f, 15f, 10f, 10f, 10f });
                        table.WidthPercentage = 98f;
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        // FirstOrDefault cannot return null here, because accountId was taken from
                        // data itself. The account's first row supplies the code and name for the
                        // heading.
                        var AccountHeader = data.Where(a => a.AccountId == accountId).FirstOrDefault();
                        PdfPCell contactsCell = new PdfPCell(new Phrase(AccountHeader.AccountCode + " - " + AccountHeader.AccountName, fontBolder));
                        contactsCell.Colspan = 12;
                        contactsCell.PaddingBottom = 5;
                        contactsCell.BorderWidth = 0;
                        table.AddCell(contactsCell);


                        // AddressIds are made distinct within this account only, so an AddressId
                        // shared by two accounts is listed under each.
                        var addressIds = data.Where(a => a.AccountId == accountId).Select(a => a.AddressId).Distinct();

                        foreach (var addressId in addressIds)
                        {
                            // This row exists for the same reason as AccountHeader. AddressNo is
                            // joined to each non-empty address part with ", ". For example, "12",
                            // "High St", "", "Town", null gives "12, High St, Town".
                            var Address = data.Where(a => a.AccountId == accountId && a.AddressId == addressId).FirstOrDefault();

                            string AddressDetails = Address.AddressNo + (string.IsNullOrEmpty(Address.Address) ? "" : ", " + Address.Address) + (string.IsNullOrEmpty(Address.Address1) ? "" : ", " + Address.Address1) +
                                (string.IsNullOrEmpty(Address.Address2) ? "" : ", " + Address.Address2) + (string.IsNullOrEmpty(Address.Address3) ? "" : ", " + Address.Address3);

                            contactsCell = new PdfPCell(new Phrase(AddressDetails, fontBolder));
                            contactsCell.Colspan = 12;
                            contactsCell.PaddingBottom = 5;
                            contactsCell.BorderWidth = 0;
                            table.AddCell(contactsCell);

                            var productIds = data.Where(a => a.AccountId == accountId && a.AddressId == addressId).Select(a => a.ProductId).Distinct();

                            foreach (var productId in productIds)
                            {
                                // The product heading comes from the first row matching this
                                // account, address and product.
                                var Product = data.Where(a => a.AccountId == accountId && a.AddressId == addressId && a.ProductId == productId).FirstOrDefault();

                                contactsCell = new PdfPCell(new Phrase(Product.Product, fontBolder));
                                contactsCell.Colspan = 12;
                                contactsCell.PaddingBottom = 5;
                                contactsCell.BorderWidth = 0;
                                table.AddCell(contactsCell);

                                // This is a deferred query, so the foreach and each of the three
                                // Sum calls below filter the whole data list again.
                                var TransactionData = data.Where(a => a.AccountId == accountId && a.AddressId == addressId && a.ProductId == productId);

                                // Captions repeat for every product group. Only "Date" uses the 8
                                // pt bold font; the others use the 7 pt regular one.
                                table.AddCell(new Phrase("Date", fontBolder));
                                table.AddCell(new Phrase("Address No", font));
                                table.AddCell(new Phrase("Ticket No", font));
                                table.AddCell(new Phrase("Round", font));
                                table.AddCell(new Phrase("Vehicle", font));
                                table.AddCell(new Phrase("Qty", font));
                                table.AddCell(new Phrase("Product", font));
                                table.AddCell(new Phrase("Unit", font));
                                table.AddCell(new Phrase("Contents", font));
                                table.AddCell(new Phrase("Weight", font));
                                table.AddCell(new Phrase("PPU", font));
                                table.AddCell(new Phrase("Total", font));

                                foreach (var d in TransactionData)
                                {
                                    table.AddCell(new Phrase(d.Date.HasValue ? d.Date.Value.ToShortDateString() : "", font));
                                    table.AddCell(new Phrase(d.AddressNo, font));
                                    table.AddCell(new Phrase(d.TicketNo, font));
                                    table.AddCell(new Phrase(d.Round, font));
                                    table.AddCell(new Phrase(d.Vehicle, font));
                                    // Numbers use plain ToString in the current culture, with no
                                    // currency format.
                                    table.AddCell(new Phrase(d.Qty.ToString(), font));
                                    table.AddCell(new Phrase(d.Product, font));
                                    table.AddCell(new Phrase(d.Unit, font));
                                    table.AddCell(new Phrase(d.Contents, font));
                                    table.AddCell(new Phrase(d.Weight.ToString(), font));
                                    table.AddCell(new Phrase(d.PPU.ToString(), font));
                                    table.AddCell(new Phrase(d.Total.ToString(), font));
                                }

                                //Add Total Line
                                table.AddCell(CreateMergedCell("", fontBold, 5, 0));
                                // The blank cells of spans 5, 3 and 1 plus the three sums fill
                                // 5+1+3+1+1+1 = 12 columns. This places the Qty, Weight and Total
                                // sums under their own columns.
                                table.AddCell(new Phrase(TransactionData.Sum(a => a.Qty).ToString(), fontBold));
                                table.AddCell(CreateMergedCell("", fontBold, 3, 0));
                                table.AddCell(new Phrase(TransactionData.Sum(a => a.Weight).ToString(), fontBold));
                                table.AddCell(CreateMergedCell("", fontBold, 1, 0));
                                table.AddCell(new Phrase(TransactionData.Sum(a => a.Total).ToString(), fontBold));
                            }

                        }

                        // An empty, borderless, full-width row leaves space after the account's
                        // last product.
                        var FooterLine = new PdfPCell(new Phrase("", fontBolder));
                        FooterLine.Colspan = 12;
                        FooterLine.PaddingLeft = 20;
                        FooterLine.BorderWidth = 0;
                        table.AddCell(FooterLine);

                        PDFDocument.Add(table);
                    }
                }
                else
                {
                    // Flat layout: one table with one heading row, then one row per item in list
                    // order, with no grouping or totals. An empty list gives only the headings.
                    PdfPTable table = CreateTable(new float[] { 7f, 10f, 7f, 5f, 10f, 10f, 15f, 10f, 15f, 10f, 10f, 10f }, 4f, 0.4f, "black");

                    //define a table
                    table.SetWidths(new float[] { 7f, 10f, 7f, 5f, 10f, 10f, 15f, 10f, 15f, 10f, 10f, 10f });
                    table.WidthPercentage = 98f;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    switch (OutputFormat)
                    {
                        case "A":
                            {
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    table.AddCell(new Phrase("Date", fontBolder));
                    table.AddCell(new Phrase("Address", fontBolder));
                    table.AddCell(new Phrase("Ticket", fontBolder));
                    table.AddCell(new Phrase("Round", fontBolder));
                    table.AddCell(new Phrase("Vehicle", fontBolder));
                    table.AddCell(new Phrase("Qty", fontBolder));
                    table.AddCell(new Phrase("Product", fontBolder));
                    table.AddCell(new Phrase("Unit", fontBolder));
                    table.AddCell(new Phrase("Contents", fontBolder));
                    table.AddCell(new Phrase("Weight", fontBolder));
                    table.AddCell(new Phrase("PPU", fontBolder));
                    table.AddCell(new Phrase("Total", fontBolder));

                    foreach (var d in data)
                    {
                        // A missing date gives an empty cell.
                        table.AddCell(new Phrase(d.Date.HasValue ? d.Date.Value.ToShortDateString() : "", font));
                        table.AddCell(new Phrase(d.AddressNo, font));
                        table.AddCell(new Phrase(d.TicketNo, font));
                        table.AddCell(new Phrase(d.Round, font));
                        table.AddCell(new Phrase(d.Vehicle, font));
                        table.AddCell(new Phrase(d.Qty.ToString(), font));
                        table.AddCell(new Phrase(d.Product, font));
                        table.AddCell(new Phrase(d.Unit, font));
                        table.AddCell(new Phrase(d.Contents, font));
                        table.AddCell(new Phrase(d.Weight.ToString(), font));
                        table.AddCell(new Phrase(d.PPU.ToString(), font));
                        table.AddCell(new Phrase(d.Total.ToString(), font));
                    }

                    PDFDocument.Add(table);

                }
            }
            catch (Exception ex)
            {
                var asd = ex.Message;
                throw;
            }


        }



        /// <summary>
        /// Page events run the base class's header and footer on every page; both use the writer
        /// passed in.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// OnStartPage fires as each page begins, so the header is drawn before any rows on it.
            /// OnEndPage fires as the page is finished.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }


    }


}
