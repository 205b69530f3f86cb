/*
 * Renders a list of skip job records into an A4 PDF held in a memory stream, one ticket page per
 * record. The constructor binds a document and writer to the stream. GeneratePDF opens the
 * document, hands the records to GenerateReportData, closes the document and returns the stream.
 * GenerateReportData lays out each page as nested iTextSharp tables built with the base type's
 * CreateTable helper, draws the company logo straight onto the page content and ends each record
 * with a page break. The same document, writer and font objects serve every page of a call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using Zalronia.Core;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    /// <summary>
    /// Builds skip tickets into a PDF; the document, stream and close-stream members it assigns are
    /// inherited from PDFBase and filled by the constructor.
    /// </summary>
    public class PDFSkipTicket21 : PDFBase
    {
        /// <summary>
        /// Kept so GenerateReportData can reach the writer's DirectContent layer to place the logo
        /// at absolute coordinates.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// The iTextSharp Document constructor takes margins as left, right, top, bottom, so the
        /// top and right parameters are passed in swapped positions here.
        /// </summary>
        public PDFSkipTicket21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument     = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream    = new MemoryStream();
            pdfWrite        = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event handler is attached before the document is opened, so its hooks are
            // called for every page.
            pdfWrite.PageEvent =   new itsEvents();
            CloseStream     = closeWriterOpen;
            // When true, closing the document also closes the memory stream; when false the stream
            // stays open after GeneratePDF returns it.
            pdfWrite.CloseStream = CloseStream;
        }

        private iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Fonts are created once per instance and reused on every ticket page.
        /// </summary>
        private Font _font1 = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK);
        private Font _font1Bold = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
        private Font _font1LargeBold = FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK);
        private Font _font1Smaller = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
        private Font _font1SmallerBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Generates a Skip Ticket as a PDF
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            // ReportTitle is reached through the base type name, so it is static and shared by all
            // instances rather than belonging to this one.
            PDFBase.ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            // Content can only be added between Open and Close; Close writes the last page and the
            // PDF trailer into the stream.
            this.PDFDocument.Open();
            GenerateReportData(data, compInfo);
            this.PDFDocument.Close();

            // With the stream still open it is rewound so the caller reads from the start; with
            // CloseStream true the returned MemoryStream is already closed and its bytes can still
            // be taken with ToArray.
            if (!CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Write our report data to our PDF file
        /// </summary>
        private void GenerateReportData(List<SkipJobHelper.SkipJobDetails> data, CompanyInformation Sender)
        {
            // Holds the ticket number of the record being written so the error log can name it; it
            // stays empty if the failure happens before the first record.
            string ticketNoOutput = "";
            try
            {
                // The logo is loaded once and the same image is placed on every page; a null
                // result skips drawing it.
                var spryLogo        = TransalateImageUrlToImage(Sender.ImgTicketUrl);
                PdfContentByte cb   = pdfWrite.DirectContent;
                ColumnText ct       = new ColumnText(cb);

                foreach (SkipJobHelper.SkipJobDetails extract in data)
                {
                    ticketNoOutput = extract.TicketNo;

                    if (spryLogo != null)
                    {
                        // Coordinates are in points from the bottom-left of the page, which places
                        // the logo near the top right of an A4 page (595 by 842 points).
                        // ScaleToFit keeps the aspect ratio, so a 300 by 100 image becomes 150 by
                        // 50.
                        spryLogo.SetAbsolutePosition(370, 723);
                        spryLogo.ScaleToFit(150, 412);
                        cb.AddImage(spryLogo);
                    }

                    PDFDocument.Add(new Paragraph(Environment.NewLine));

                    // Address1 is always included and each later part is prefixed with ", " only
                    // when not blank; Address1 "1 High St", blank Address2, Address3 "Town" and
                    // Postcode "AB1" give "1 High St, Town, AB1".
                    string addressLine = $"{Sender.Address1}{(!string.IsNullOrWhiteSpace(Sender.Address2) ? ", " + Sender.Address2 : "")}{(!string.IsNullOrWhiteSpace(Sender.Address3) ? ", " + Sender.Address3 : "")}{(!string.IsNullOrWhiteSpace(Sender.Postcode) ? ", " + Sender.Postcode : "")}";
                    string phoneLine = $"Tel: {Sender.Phone}";
                    string emailLine = $"Email: {Sender.Email}";
                    string webLine = $"Web: {Sender.Website}";

                    // A six-column grid with relative widths 12:20:12:20:12:30. iText drops an
                    // incomplete last row, so the colspans in each row must add up to six: name 4
                    // plus blank 2, address block 4 plus blank 2, then three full-width blank rows
                    // as spacing.
                    PdfPTable table = CreateTable(new float[] { 12, 20, 12, 20, 12, 30 }, 4, 0, "none");
                    table.SetWidths(new float[] { 12, 20, 12, 20, 12, 30 });

                    table.DefaultCell.Colspan = 4;
                    table.AddCell(new Phrase(Sender.Name, FontFactory.GetFont(FontFactory.HELVETICA, 14, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.DefaultCell.Colspan = 2;
                    table.AddCell("");

                    table.DefaultCell.Colspan = 4;
                    table.AddCell(new Phrase($"{addressLine}\r{phoneLine}\r{emailLine}\r{webLine}", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.DefaultCell.Colspan = 2;
                    table.AddCell("");

                    table.DefaultCell.Colspan = 6;
                    table.AddCell("");
                    table.AddCell("");
                    table.AddCell("");

                    // Colspan goes back to 1 for label and value pairs; ticket pair, vehicle pair
                    // and two empty cells fill the first six-cell row.
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Phrase("Ticket No: ", _font1Bold));
                    table.AddCell(new Phrase(extract.TicketNo, _font1));

                    table.AddCell(new Phrase("Vehicle: ", _font1Bold));
                    table.AddCell(new Phrase(extract.Vehicle, _font1));

                    table.AddCell(new Phrase("", _font1));
                    table.AddCell(new Phrase("", _font1));

                    table.AddCell(new Phrase("Date: ", _font1Bold));
                    // Convert.ToDateTime gives DateTime.MinValue for a null value and throws on
                    // text it cannot parse, which the catch below logs; the short date follows the
                    // current culture.
                    table.AddCell(new Phrase(Convert.ToDateTime(extract.Date).ToShortDateString(), _font1));

                    table.AddCell(new Phrase("Haulier: ", _font1Bold));
                    // Date label and value plus the haulier label use three columns, so the
                    // supplier name spans the remaining three to complete the row.
                    table.DefaultCell.Colspan = 3;
                    table.AddCell(new Phrase(extract.SupplierName, _font1));

                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    // new float[3] only fixes the column count at three; SetWidths then makes them
                    // equal thirds. The first row holds the three labelled codes and the second
                    // the three address blocks beneath them.
                    PdfPTable table2 = CreateTable(new float[3], 4, 0, "none");
                    table2.SetWidths(new float[] { 35, 35, 35 });
                    Chunk chunk1a = new Chunk("Delivery Address: ", _font1Bold);
                    Chunk chunk1b = new Chunk(extract.DelliveryAddressNo, _font1);
                    table2.AddCell(new Phrase{chunk1a, chunk1b});
                    Chunk chunk2a = new Chunk("Account Address: ", _font1Bold);
                    Chunk chunk2b = new Chunk(extract.AccountNo, _font1);
                    table2.AddCell(new Phrase{chunk2a, chunk2b});
                    Chunk chunk3a = new Chunk("Tip Outlet: ", _font1Bold);
                    Chunk chunk3b = new Chunk(extract.TipOutletCode, _font1);
                    table2.AddCell(new Phrase{chunk3a, chunk3b});

                    List<string> deliveryAddress = new List<string>();
                    if (!string.IsNullOrWhiteSpace(extract.DeliveryAddressName))
                    {
                        deliveryAddress.Add(extract.DeliveryAddressName);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.DeliveryAddressLine1) && extract.DeliveryAddressName != extract.DeliveryAddressLine1)
                    {
                        deliveryAddress.Add(extract.DeliveryAddressLine1);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.DeliveryAddressLine2))
                    {
                        deliveryAddress.Add(extract.DeliveryAddressLine2);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.DeliveryAddressLine3))
                    {
                        deliveryAddress.Add(extract.DeliveryAddressLine3);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.DeliveryAddressLine4))
                    {
                        deliveryAddress.Add(extract.DeliveryAddressLine4);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.DeliveryAddressPostcode))
                    {
                        deliveryAddress.Add(extract.DeliveryAddressPostcode);
                    }
                    table2.AddCell(new Phrase(string.Join(Environment.NewLine, deliveryAddress), _font1));

                    List<string> accountAddress = new List<string>();
                    if (!string.IsNullOrWhiteSpace(extract.AccountName))
                    {
                        accountAddress.Add(extract.AccountName);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.AccountAddressLine1))
                    {
                        accountAddress.Add(extract.AccountAddressLine1);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.AccountAddressLine2))
                    {
                        accountAddress.Add(extract.AccountAddressLine2);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.AccountAddressLine3))
                    {
                        accountAddress.Add(extract.AccountAddressLine3);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.AccountAddressLine4))
                    {
                        accountAddress.Add(extract.AccountAddressLine4);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.AccountAddressPostcode))
                    {
                        accountAddress.Add(extract.AccountAddressPostcode);
                    }
                    table2.AddCell(new Phrase(string.Join(Environment.NewLine, accountAddress), _font1));

                    List<string> tipOutletAddress = new List<string>();
                    if (!string.IsNullOrWhiteSpace(extract.TipOutletName))
                    {
                        tipOutletAddress.Add(extract.TipOutletName);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.TipOutletAddress1) && extract.TipOutletAddress1 != extract.TipOutletName)
                    {
                        tipOutletAddress.Add(extract.TipOutletAddress1);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.TipOutletAddress2))
                    {
                        tipOutletAddress.Add(extract.TipOutletAddress2);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.TipOutletAddress3))
                    {
                        tipOutletAddress.Add(extract.TipOutletAddress3);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.TipOutletTown))
                    {
                        tipOutletAddress.Add(extract.TipOutletTown);
                    }
                    if (!string.IsNullOrWhiteSpace(extract.TipOutletPostcode))
                    {
                        // Only the tip outlet postcode is upper-cased; the delivery and account
                        // postcodes print as stored.
                        tipOutletAddress.Add(extract.TipOutletPostcode.ToUpper());
                    }
                    table2.AddCell(new Phrase(string.Join(Environment.NewLine, tipOutletAddress), _font1));

                    PDFDocument.Add(table2);

                    PDFDocument.Add(new Paragraph(" "));

                    // Two columns of label and value, giving ten rows of job details that fill the
                    // left half of the layout table.
                    PdfPTable detailsTable = CreateTable(new float[] { 20, 30 }, 4, 0, "none");
                    detailsTable.SetWidths(new float[] { 20, 30 });
                    detailsTable.AddCell(new Phrase("Contact:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.Contact, _font1));
                    detailsTable.AddCell(new Phrase("Tel:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.ContactTel, _font1));
                    detailsTable.AddCell(new Phrase("Customer Order No:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.CustomerOrderNo, _font1));
                    detailsTable.AddCell(new Phrase("Waste Producers SIC Code:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.SICCode, _font1));
                    detailsTable.AddCell(new Phrase("Unit of Sale:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.UnitOfSale, _font1));
                    detailsTable.AddCell(new Phrase("Product:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.ProductCode + " - " + extract.Product, _font1));
                    detailsTable.AddCell(new Phrase("Waste Type:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.WasteTypeCode + " - " + extract.WasteTypeDescription, _font1));
                    detailsTable.AddCell(new Phrase("Quantity:", _font1Bold));
                    detailsTable.AddCell(new Phrase(extract.TipQty.ToString(), _font1));
                    detailsTable.AddCell(new Phrase("Time on site:", _font1Bold));
                    // If ToNullDateTime yields null, string.Format renders the argument as an
                    // empty string, so a missing time prints blank rather than failing.
                    detailsTable.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy HH:mm}", extract.TimeOnSite.ToNullDateTime(null)), _font1));
                    detailsTable.AddCell(new Phrase("Time off site:", _font1Bold));
                    detailsTable.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy HH:mm}", extract.TimeComplete.ToNullDateTime(null)), _font1));

                    // Rows in this three-column table: a centred title spanning all columns, then
                    // blank, label and value rows for ticket and EWC, the EWC description and
                    // "Weights:" each spanning all three, then gross, tare and nett rows.
                    // DefaultCell settings are applied to a cell when it is added, so each colspan
                    // or alignment change affects only later cells.
                    PdfPTable weighbridgeTable = CreateTable(new float[] { 10, 40, 50 }, 4, 0, "none");
                    weighbridgeTable.SetWidths(new float[] { 10, 40, 50 });
                    weighbridgeTable.DefaultCell.Padding = 5;
                    weighbridgeTable.DefaultCell.Colspan = 3;
                    weighbridgeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    weighbridgeTable.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));
                    weighbridgeTable.DefaultCell.Colspan = 1;
                    weighbridgeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    weighbridgeTable.AddCell(new Phrase("", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase("Ticket No.:", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase(extract.TicketNo, _font1));
                    weighbridgeTable.AddCell(new Phrase("", _font1Bold));
                    weighbridgeTable.DefaultCell.Colspan = 1;
                    weighbridgeTable.AddCell(new Phrase("EWC:", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase(extract.WasteTypeEWCCode, _font1));
                    weighbridgeTable.DefaultCell.Colspan = 3;
                    weighbridgeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    weighbridgeTable.AddCell(new Phrase(extract.WasteTypeEWCDesc, _font1));
                    weighbridgeTable.AddCell(new Phrase("Weights:", _font1Bold));
                    weighbridgeTable.DefaultCell.Colspan = 1;
                    weighbridgeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    weighbridgeTable.AddCell(new Phrase("", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase("Gross:", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase(extract.TipGross.ToString(), _font1));
                    weighbridgeTable.AddCell(new Phrase("", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase("Tare:", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase(extract.TipTare.ToString(), _font1));
                    weighbridgeTable.AddCell(new Phrase("", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase("Nett:", _font1Bold));
                    weighbridgeTable.AddCell(new Phrase(extract.TipWeight.ToString(), _font1));

                    // The whole weighbridge table goes into the single cell of a one-column table
                    // created with 0.7f and "black", so those CreateTable settings apply around
                    // the block as one unit inside the layout.
                    PdfPTable weighbridgeBorderTable = CreateTable(new float[] { 100 }, 4, 0.7f, "black");
                    weighbridgeBorderTable.SetWidths(new float[] { 100 });
                    weighbridgeBorderTable.AddCell(weighbridgeTable);

                    // The table is always created so the layout's second row still gets two cells;
                    // it is filled only for cash sales and is otherwise added empty.
                    PdfPTable cashSaleTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    if (extract.CashSale)
                    {
                        cashSaleTable.SetWidths(new float[] { 50, 50 });
                        cashSaleTable.DefaultCell.Colspan = 2;
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        cashSaleTable.AddCell(new Phrase("Cash Sale Invoice", _font1Bold));
                        cashSaleTable.DefaultCell.Colspan = 1;
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cashSaleTable.AddCell(new Phrase("NET", _font1));
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        // The C format follows the current culture's currency; the amounts come
                        // from the record and are not calculated here, and the VAT rate label is
                        // fixed text.
                        cashSaleTable.AddCell(new Phrase(String.Format("{0:C}", extract.PaymentNetIncExtraChrgs), _font1));
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cashSaleTable.AddCell(new Phrase("VAT @ 20%", _font1));
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        cashSaleTable.AddCell(new Phrase(String.Format("{0:C}", extract.PaymentVATIncExtraChrgs), _font1));
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cashSaleTable.AddCell(new Phrase("GROSS", _font1));
                        cashSaleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        cashSaleTable.AddCell(new Phrase(String.Format("{0:C}", extract.PaymentTotalIncExtraChrgs), _font1));
                    }

                    // Column widths 25:50:30 are passed only through CreateTable, with no
                    // SetWidths call; the title row spans all three columns before the item rows.
                    PdfPTable breakdownTable = CreateTable(new float[] { 25, 50, 30 }, 4, 0, "none");
                    breakdownTable.DefaultCell.Colspan = 3;
                    breakdownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    breakdownTable.AddCell(new Phrase("Weight Breakdown", _font1Bold));
                    breakdownTable.DefaultCell.Colspan = 1;

                    if (extract.Components.Count > 0)
                    {
                        foreach (SkipJobHelper.SkipJobItemComponent component in extract.Components)
                        {
                            breakdownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            breakdownTable.AddCell(new Phrase(component.Name, _font1));
                            breakdownTable.AddCell(new Phrase(component.Description, _font1));
                            breakdownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            // Quantity and unit code are joined without a space, so 2.5 and "T"
                            // print as "2.5T".
                            breakdownTable.AddCell(new Phrase(component.Quantity.ToString() + component.UnitofSaleCode, _font1));
                        }
                    }
                    else
                    {
                        // With no components a single row is written from the record itself,
                        // preferring the confirmed EWC code and description whenever they are
                        // non-empty.
                        breakdownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        breakdownTable.AddCell(new Phrase(!string.IsNullOrEmpty(extract.WasteTypeConfEWCCode) ? extract.WasteTypeConfEWCCode : extract.WasteTypeEWCCode, _font1));
                        breakdownTable.AddCell(new Phrase(!string.IsNullOrEmpty(extract.WasteTypeConfDesc) ? extract.WasteTypeConfDesc : extract.WasteTypeDescription, _font1));
                        breakdownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        breakdownTable.AddCell(new Phrase(extract.TipWeight.ToString() + extract.TipUnitOfSaleCode, _font1));
                    }

                    // Two-column page body: details beside the weighbridge box, then the cash sale
                    // and breakdown tables with padding 10, then a full-width notes row and a
                    // blank spacer row. Padding and colspan changes affect only the cells added
                    // after them.
                    PdfPTable layoutTable = CreateTable(new float[] { 50, 50 }, 0, 0, "none");
                    layoutTable.SetWidths(new float[] { 50, 50 });
                    layoutTable.AddCell(detailsTable);
                    layoutTable.AddCell(weighbridgeBorderTable);
                    layoutTable.DefaultCell.Padding = 10;
                    layoutTable.AddCell(cashSaleTable);
                    layoutTable.AddCell(breakdownTable);
                    layoutTable.DefaultCell.Padding = 0;
                    layoutTable.DefaultCell.Colspan = 2;
                    Chunk notesLabel = new Chunk("Notes: ", _font1Bold);
                    Chunk notesText = new Chunk(extract.Notes, _font1);
                    layoutTable.AddCell(new Phrase{notesLabel, notesText});
                    layoutTable.DefaultCell.Padding = 0;
                    layoutTable.DefaultCell.Colspan = 2;
                    layoutTable.AddCell(" ");
                    PDFDocument.Add(layoutTable);

                    PdfPTable tableSignature;

                    //Last table with signitures
                    tableSignature = CreateTable(new float[3], 4, 0, "none");
                    // Three equal columns in three rows: headings, signed-by names and signature
                    // images. Every branch below adds exactly one cell per signature, so the image
                    // row stays complete when an image is missing.
                    tableSignature.SetWidths(new float[] { 35, 35, 35 });

                    tableSignature.AddCell(new Phrase("Driver Signature", _font1Bold));
                    tableSignature.AddCell(new Phrase("Customer Signature", _font1Bold));
                    tableSignature.AddCell(new Phrase("Weighbridge Signature", _font1Bold));

                    // The driver's name falls back to extract.Driver when DriverSignedBy is blank;
                    // the customer and operator names have no fallback, so a missing name prints
                    // only "Signed By: ".
                    tableSignature.AddCell(new Phrase("Signed By: " + ((!string.IsNullOrWhiteSpace(extract.DriverSignedBy)) ? extract.DriverSignedBy : extract.Driver), _font1Bold));
                    tableSignature.AddCell(new Phrase("Signed By: " + (extract.CustomerSignedBy), _font1Bold));
                    tableSignature.AddCell(new Phrase("Signed By: " + (extract.WBOperatorName), _font1Bold));

                    if (extract.PdfDriverSignature != null)
                    {
                        // ScaleAbsolute forces exactly 150 by 80 points without keeping the aspect
                        // ratio, so a 300 by 100 signature is stretched vertically; the image is
                        // then placed in a borderless cell.
                        iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance(extract.PdfDriverSignature,
                                                                                       iTextSharp.text.BaseColor.WHITE);
                        gif.ScaleAbsolute(150, 80);

                        var cell = new PdfPCell(gif);
                        cell.Border = 0;
                        tableSignature.AddCell(new PdfPCell(cell));
                    }
                    else
                    {
                        tableSignature.AddCell("");
                    }

                    if (extract.PdfCustomerSignature != null)
                    {
                        iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance(extract.PdfCustomerSignature,
                                                                                       iTextSharp.text.BaseColor.WHITE);
                        gif.ScaleAbsolute(150, 80);

                        var cell = new PdfPCell(gif);
                        cell.Border = 0;

                        tableSignature.AddCell(new PdfPCell(cell));
                    }
                    else
                    {
                        tableSignature.AddCell("");
                    }

                    if (extract.PDFWBOperatorSigniture != null)
                    {
                        iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance(extract.PDFWBOperatorSigniture,
                                                                                       iTextSharp.text.BaseColor.WHITE);
                        gif.ScaleAbsolute(150, 80);

                        var cell = new PdfPCell(gif);
                        cell.Border = 0;
                        tableSignature.AddCell(new PdfPCell(cell));
                    }
                    else
                    {
                        tableSignature.AddCell("");
                    }

                    PDFDocument.Add(tableSignature);

                    // Adds 4 minus the component count blank lines, so one component gives three
                    // lines, none gives four and four or more give none, pushing the terms block
                    // lower when the breakdown is short.
                    if (extract.Components != null && extract.Components.Count < 4)
                    {
                        for (int i = 0; i < (4 - extract.Components.Count); i++)
                        {
                            PDFDocument.Add(new Phrase(Environment.NewLine));
                        }
                    }

                    // Terms row: the first cell spans two of the three columns (30 plus 30 of 100)
                    // and is centred; the second takes the last column and is left aligned.
                    PdfPTable termsTable = CreateTable(new float[] { 30, 30, 40 }, 4, 0, "none");
                    termsTable.SetWidths(new float[] { 30, 30, 40 });
                    termsTable.DefaultCell.Colspan = 2;
                    termsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    Chunk chunk = new Chunk("All transactions are subject to Selvenix Terms and Conditions" + Environment.NewLine + Environment.NewLine, _font1Bold);
                    // SetAnchor makes this chunk a clickable link in the PDF.
                    chunk.SetAnchor("http://www.skiphire.example/skiphire/index.php?route=information/information&information_id=5");

                    Phrase phrase = new Phrase();
                    phrase.Add(chunk);

                    phrase.Add(new Chunk($"For all enquiries regarding this ticket please call: {Sender.Phone}{Environment.NewLine}{Environment.NewLine}", _font1Bold));
                    // The spaces before the second permit line align it under the first one.
                    phrase.Add(new Chunk($"Permit Numbers:  North Pit: EPR/AB1234CD{Environment.NewLine}                                  East Hill: EPR/EF5678GH{Environment.NewLine}{Environment.NewLine}", _font1));
                    phrase.Add(new Chunk($"VAT No: {Sender.VatNo}         WCL No. {Sender.WasteCarrierNo}", _font1Bold));
                    termsTable.AddCell(phrase);

                    Chunk chunky = new Chunk("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", _font1Bold);

                    termsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    termsTable.DefaultCell.Colspan = 1;
                    termsTable.AddCell(new Phrase($"Transferee SIC Codes: 38.10/38.20/38.30/39.00/41.1/41.2/42.1/42.2/42.9/43.1/43.2/43.3/43.9/49.4{Environment.NewLine}{Environment.NewLine}{chunky}", _font1Bold));

                    PDFDocument.Add(termsTable);
                    // Starts a fresh page so the next record's ticket begins at the top of its own
                    // page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // A failure is logged with the ticket number and passed on to the caller.
                LogHelper.LogErrorTo4Net("Error printing Skip Ticket " + ticketNoOutput + ", error: " + ex.Message);
                // A bare throw passes the original exception on with its stack trace after it has
                // been logged.
                throw;
            }
        }
        /// <summary>
        /// iTextSharp table event handler etc
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Both overrides have empty bodies, so the handler attached in the constructor draws
            /// nothing at the start or end of a page.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
