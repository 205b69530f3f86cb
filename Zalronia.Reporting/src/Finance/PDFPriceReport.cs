/*
 * Builds a landscape A4 price list PDF in memory with one section per account. Each section has a
 * two-column heading holding the current date and the account's address, or its name when no
 * address part is set. A ten-column price table sorted by Order follows. The constructor sets up
 * the document, stream and writer with a page event handler for headers and footers. GeneratePDF
 * opens the document, writes every section, closes it, and rewinds the stream when it is left
 * open. Every section after the first starts on a new page.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using FenbeNia.Transactions;
using FenbeNia;
using System.IO;
using FenbeNia.Prices;
using System.Data;

namespace Zalronia.Reporting.Finance
{
    public class PDFPriceReport : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Page event handler; it draws the header and footer with the writer passed to each event.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            #region On MEthods

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer argument, so each header goes to the document being written.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
            #endregion
        }

        /// <summary>
        /// Static, so every instance of this class shares one writer; creating a second report
        /// replaces it.
        /// </summary>
        private static PdfWriter pdfWrite;
        private iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        public PDFPriceReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotate turns A4 to landscape to fit ten columns. Margins go in as left, right, top,
            // bottom.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            var writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite = writer;

            writer.PageEvent = new itsEvents();

            // When false, closing the document leaves the memory stream open so GeneratePDF can
            // rewind and return it.
            CloseStream = closeWriterOpen;
            writer.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<PriceHelper.PriceExportReport> data)
        {
            ReportTitle = reportTitle;

            // Opening starts the first page and fires OnStartPage, so the header is drawn before
            // the first section.
            PDFDocument.Open();

            GenerateReportData(data);

            // Closing ends the last page, which fires OnEndPage for its footer, and completes the
            // PDF bytes in the stream.
            PDFDocument.Close();

            if (!CloseStream)
            {
                //Rewind back to the stream 
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<PriceHelper.PriceExportReport> data)
        {
            // Any exception ends the loop and is passed on to the caller, so a report with only
            // the pages done so far is not returned.
            try
            {
                iTextSharp.text.Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                iTextSharp.text.Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                // Counts finished sections so that no page break is added after the last one.
                var i = 0;
                foreach (var d in data)
                {
                    PdfPTable addresstable = CreateTable(new[] { 50f, 50f }, 4, 0, "black");
                    addresstable.WidthPercentage = 98;
                    addresstable.SetWidths(new[] { 50f, 50f });

                    // The date is the server's current time formatted with the current culture,
                    // not a value from the data.
                    addresstable.AddCell(new iTextSharp.text.Phrase("Date " + DateTime.Now.ToString(), headerFont));

                    var address = new List<string>();

                    if (!string.IsNullOrEmpty(d.AddressName))
                    {
                        address.Add(d.AddressName);
                    }

                    if (!string.IsNullOrEmpty(d.AddressLine1))
                    {
                        address.Add(d.AddressLine1);
                    }

                    if (!string.IsNullOrEmpty(d.AddressLine2))
                    {
                        address.Add(d.AddressLine2);
                    }

                    if (!string.IsNullOrEmpty(d.AddressLine3))
                    {
                        address.Add(d.AddressLine3);
                    }

                    if (!string.IsNullOrEmpty(d.AddressLine4))
                    {
                        address.Add(d.AddressLine4);
                    }

                    if (!string.IsNullOrEmpty(d.AddressPostcode))
                    {
                        address.Add(d.AddressPostcode);
                    }

                    // The parts are joined with a carriage return between them. For example, a
                    // name and a postcode alone give two parts with one separator.
                    string addressAsString = string.Join("\r", address.ToArray());

                    // When every part was empty the join yields an empty string, and the cell
                    // shows the account name instead.
                    if (!string.IsNullOrEmpty(addressAsString))
                    {
                        addresstable.AddCell(new iTextSharp.text.Phrase(addressAsString, font));
                    }
                    else
                    {
                        addresstable.AddCell(new iTextSharp.text.Phrase("Account: " + d.AccountName, font));
                    }

                    PDFDocument.Add(addresstable);

                    PDFDocument.Add(new Phrase("\n\n", headerFont));

                    PdfPTable pricetable = CreateTable(new[] { 1f, 2f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f }, 4, 0, "black");
                    pricetable.WidthPercentage = 98;
                    pricetable.SetWidths(new[] { 1f, 2f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f });

                    // DefaultCell settings apply to cells added from a Phrase, so only the header
                    // row gets a bottom border of 1. It is set back to 0 below for the price rows.
                    pricetable.DefaultCell.BorderWidthBottom = 1f;

                    #region Table Header

                    pricetable.AddCell(new iTextSharp.text.Phrase("Product Code", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Product Desc", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Unit", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Zone", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Waste Type", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Outlet", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Supplier", headerFont));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Start Date", headerFont));
                    // The two price headers use the smaller normal font, matching the price cells
                    // beneath them.
                    pricetable.AddCell(new iTextSharp.text.Phrase("Account Price", font));
                    pricetable.AddCell(new iTextSharp.text.Phrase("Cash Price", font));

                    #endregion

                    pricetable.DefaultCell.BorderWidthBottom = 0f;

                    // Rows come out in ascending Order; if d.Prices is null the enumeration throws
                    // and the outer catch passes the error on.
                    foreach (var item in d.Prices.OrderBy(a => a.Order))
                    {
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.Product, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.ProductDescription, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.Unit, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.Zone, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.WasteType, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.Outlet, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.Supplier, headerFont));
                        pricetable.AddCell(new iTextSharp.text.Phrase(item.StartDate, headerFont));
                        // "{0:C}" formats with the current culture's currency symbol and decimals;
                        // for example, 12.5 becomes "£12.50" under en-GB.
                        pricetable.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", item.AccountValue), font));
                        pricetable.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", item.CashValue), font));
                    }

                    PDFDocument.Add(pricetable);

                    i++;
                    // With 3 sections, page breaks follow the first and second only, so the
                    // document does not end with an empty page.
                    if (i < data.Count())
                    {
                        PDFDocument.NewPage();
                    }
                }



            }
            catch (Exception ex)
            {
                string mes = ex.Message;
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
