/*
 * Builds a narrow roll-printer receipt PDF in memory for a list of tickets, each ticket printed as
 * one block after the previous one. The constructor creates the document, memory stream and
 * writer, and GeneratePDF then stores the sender, opens the document, writes every ticket through
 * GenerateReportData, passes printInteraction to SetupPrint when it is not empty, closes the
 * document and returns the stream. Each ticket is made of a header table with the sender's logo
 * and address, many small two-column key/value tables from AddKeyValue, per-item product and price
 * rows, totals, and an optional signature table. GenerateReportData reads the sender from the
 * thread-static Sender field, so GeneratePDF must set it first.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;

namespace Zalronia.Reporting.Tickets.RollPrinters.NonFerrous
{
    /// <summary>
    /// Receipt ticket layout that also shows the account number, account name and area, and always
    /// prints the payment totals.
    /// </summary>
    public class PDFTicket1 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite = null;
        /// <summary>
        /// Static per thread; it is set again on each GeneratePDF call.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender = null;
        private BaseColor textColor = BaseColor.BLACK;


        /// <summary>
        /// These 3-point fonts are shared by all rows: headerFont (bold) prints every key and the
        /// signature labels, and valueFont prints every value and the sender's address block.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 3, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// The Document constructor takes margins as left, right, top, bottom, so the parameters,
        /// which arrive as left, top, right, bottom, are passed in a different order.
        /// </summary>
        public PDFTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // The page width is fixed at 80 points and ticketHeight must be a numeric string.
            PDFDocument = new Document(PageSize.GetRectangle("80 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Every page start and end goes through itsEvents, whose handlers do nothing.
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is true, the writer closes the memory stream on Close, so the
            // caller gets back a stream that can no longer be read or rewound.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Call this once per instance; the document cannot be reopened after Close.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction, bool useBatchTicketNo)
        {
            // Sender is thread-static, so this assignment is seen only by GenerateReportData on
            // the same thread, and a call on another thread does not overwrite it.
            Sender = sender;
            PDFDocument.Open();
            GenerateReportData(data, useBatchTicketNo);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                // SetupPrint gets the writer while the document is still open, before Close ends
                // the output.
                SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            if (!CloseStream)
            {
                // The stream is rewound only when it was left open; a closed stream cannot be
                // seeked.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Exceptions are passed on, so a failing ticket raises an error to the caller.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> tickets, bool useBatchTicketNo)
        {
            try
            {
                foreach (PdfTicket data in tickets)
                {
                    // A one-column table holds the logo and then the address block as two centred
                    // rows.
                    PdfPTable header = CreateTable(new float[] { 100 }, 0, 0, "none");
                    header.WidthPercentage = 98;
                    header.SetWidths(new float[] { 100 });
                    header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The logo is fetched and translated again for every ticket in the list, not
                    // once per call.
                    Image img1 = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                   
                    header.AddCell(img1);
                    header.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n", valueFont));
                    PDFDocument.Add(header);

                    // SetWidths treats the widths as relative, so 40 and 60 give the key column
                    // 40% and the value column 60% of each row table.
                    int i = 40;
                    int iWidth = i + 20;

                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, i, iWidth));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, i, iWidth));

                    // A date with a value prints in its default ToString form for the current
                    // culture; a missing date prints an empty value.
                    PDFDocument.Add(AddKeyValue("Date", data.Date != null ? data.Date.ToString() : "", i, iWidth));

                    // Every job type other than Weigh is labelled "Buy".
                    PDFDocument.Add(AddKeyValue("Type", data.Type == OperationJobType.Weigh ? "Purchase" : "Buy", i, iWidth));
                    PDFDocument.Add(AddKeyValue("Pay Type", data.PaymentMethodSelected, i, iWidth));

                    // When useBatchTicketNo is true the batch ticket number replaces the ticket
                    // number in the same row.
                    PDFDocument.Add(AddKeyValue("Ticket No", useBatchTicketNo ? data.BatchTicketNo : data.TicketNo, i, iWidth));
                    PDFDocument.Add(AddKeyValue("Account No", data.AccountNo, i, iWidth));

                    PDFDocument.Add(AddKeyValue("Account", data.AccountName, i, iWidth));

                    // Each delivery address part that is not null or empty goes on its own line
                    // with a trailing newline; if every part is missing the Delivery row is still
                    // printed, with an empty value.
                    StringBuilder strDeliveryAddress = new StringBuilder();
                    if (!string.IsNullOrEmpty(data.DeliveryAddressNo))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressNo + "\n");
                    }

                    if (!string.IsNullOrEmpty(data.DeliveryAddressName))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressName + "\n");
                    }

                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine1))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressLine1 + "\n");
                    }                    

                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine2))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressLine2 + "\n");
                    }

                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine3))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressLine3 + "\n");
                    }

                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine4))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressLine4 + "\n");
                    }

                    if (!string.IsNullOrEmpty(data.DeliveryAddressPostcode))
                    {
                        strDeliveryAddress.Append(data.DeliveryAddressPostcode + "\n");
                    }                    

                    PDFDocument.Add(AddKeyValue("Delivery", strDeliveryAddress.ToString(), i, iWidth));
                    PDFDocument.Add(AddKeyValue("SIC Code", data.SICCode, i, iWidth));
                    PDFDocument.Add(AddKeyValue("Vehicle Reg", data.Vehicle, i, iWidth));

                    // The Haulier row shows SupplierCode and is left out entirely when that code
                    // is empty.
                    if (!string.IsNullOrEmpty(data.SupplierCode))
                    {
                        PDFDocument.Add(AddKeyValue("Haulier", data.SupplierCode, i, iWidth));
                    }

                    if (!string.IsNullOrEmpty(data.CustomerOrderNo))
                    {
                        PDFDocument.Add(AddKeyValue("Cust Order No", data.CustomerOrderNo, i, iWidth));
                    }

                    // This row passes the extra font and 0.1f arguments, which call the inherited
                    // overload rather than the local four-argument AddKeyValue.
                    PDFDocument.Add(AddKeyValue("Area", data.Area, i, iWidth, headerFont, valueFont, 0.1f));
                    // netTotal sums the line net weights and stays 0 when no item has a weight,
                    // giving "0 kg".
                    decimal netTotal = default(decimal);
                    foreach (var lineItem in data.TicketItems)
                    {
                        PDFDocument.Add(AddKeyValue("Product", lineItem.ProductDescription, i, iWidth));

                        // The two EWC rows are printed together when at least one of code or
                        // description has text.
                        if (!string.IsNullOrEmpty(lineItem.EWCCode) || !string.IsNullOrEmpty(lineItem.EWCDescription))
                        {
                            // Both values are trimmed whenever either is present; a null one
                            // prints as empty.
                            PDFDocument.Add(AddKeyValue("EWC Code", (lineItem.EWCCode ?? "").Trim(), i, iWidth));
                            PDFDocument.Add(AddKeyValue("EWC Desc", (lineItem.EWCDescription ?? "").Trim(), i, iWidth));
                        }

                        if (!string.IsNullOrEmpty(lineItem.Container))
                        {
                            PDFDocument.Add(AddKeyValue("Container", lineItem.Container, i, iWidth));
                        }

                        // For example a line weight of "120.00" prints as "120 kg"; an empty
                        // weight prints an empty value with no unit.
                        PDFDocument.Add(AddKeyValue("Net", !string.IsNullOrEmpty(lineItem.NetWeight) ? (lineItem.NetWeight.Replace(".00", "") + " kg") : "", i, iWidth));
                        PDFDocument.Add(AddKeyValue("PPU", lineItem.PPU, i, iWidth));
                        if (data.Type == OperationJobType.Weigh2Weigh)
                        {
                            // Weigh2Weigh prints the preformatted TotalPrice string; other types
                            // negate TotalPriceValue, so -12.5 prints as 12.50 in currency format.
                            PDFDocument.Add(AddKeyValue("Total", lineItem.TotalPrice, i, iWidth, headerFont, valueFont, 0.1f));
                        }
                        else
                        {                            
                            // A null TotalPriceValue prints zero in the current culture's currency
                            // format.
                            PDFDocument.Add(AddKeyValue("Total", string.Format("{0:C2}", lineItem.TotalPriceValue != null ? (lineItem.TotalPriceValue.Value * -1) : 0), i, iWidth, headerFont, valueFont, 0.1f));
                        }

                        if (!string.IsNullOrEmpty(lineItem.NetWeight))
                        {
                            // The weight is parsed with the current culture, and a malformed
                            // weight aborts the rest of the output.
                            netTotal += Convert.ToDecimal(lineItem.NetWeight);
                        }
                    }

                    // Only Weigh2Weigh prints gross and tare totals; both types print Total Net
                    // from the summed line weights, not from the ticket's own NetWeight.
                    if (data.Type == OperationJobType.Weigh2Weigh)
                    {
                        // Here gross and tare are read from the ticket itself; Replace removes
                        // every ".00" in the string, not only a trailing one.
                        PDFDocument.Add(AddKeyValue("Total Gross", data.GrossWeight.Replace(".00", "") + " kg", i, iWidth));
                        PDFDocument.Add(AddKeyValue("Total Tare", data.TareWeight.Replace(".00", "") + " kg", i, iWidth));
                        // Decimal addition keeps the largest scale, so lines "120.00" and "30.00"
                        // give 150.00, printed "150 kg", while "120.00" and "30.50" give 150.50,
                        // printed "150.50 kg".
                        PDFDocument.Add(AddKeyValue("Total Net", netTotal.ToString().Replace(".00", "") + " kg", i, iWidth));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Total Net", netTotal.ToString().Replace(".00", "") + " kg", i, iWidth));
                    }

                    // Payment totals print for every job type on this layout.
                    PDFDocument.Add(AddKeyValue("Net", data.PaymentNett, i, iWidth));
                    PDFDocument.Add(AddKeyValue("VAT", data.PaymentVatt, i, iWidth));
                    PDFDocument.Add(AddKeyValue("Gross", data.PaymentGross, i, iWidth));

                    // The signature table is added only when at least one signature exists, so a
                    // ticket with neither ends after the payment rows.
                    if (data.DriverSignature != null || data.OperatorSignature != null)
                    {
                        PdfPTable footer = CreateTable(new float[] { 100 }, 4, 0, "none");
                        footer.WidthPercentage = 98;
                        footer.SetWidths(new float[] { 100 });
                        footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        if (data.DriverSignature != null)
                        {
                            footer.AddCell(new Phrase("Driver's Signature", headerFont));

                            // Labels are left-aligned and images centred, and DefaultCell
                            // alignment applies to each cell added after it is set.
                            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            // White, the colour of the page, is put where the signature is transparent.
                            footer.AddCell(Image.GetInstance(data.DriverSignature, BaseColor.WHITE));
                        }
                        if (data.OperatorSignature != null)
                        {
                            // Alignment is reset to left here because the driver branch left it
                            // centred.
                            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            footer.AddCell(new Phrase("Operator's Signature", headerFont));

                            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            footer.AddCell(Image.GetInstance(data.OperatorSignature, BaseColor.WHITE));
                        }
                        PDFDocument.Add(footer);
                    }
                }
            }
            catch (Exception ex1)
            {
                // The bare throw passes the original exception on with its stack trace, so the
                // document stays open and the stream is not returned.
                String ssex1 = ex1.Message;
                throw;
            }
        }

        /// <summary>
        /// Each call returns a new two-column, one-row table at 98% width, with the key in the bold
        /// font and the value in the normal font; the caller adds it to the document.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable items = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            items.WidthPercentage = 98;
            items.SetWidths(new float[] { keyWidth, valueWidth });
            items.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            items.AddCell(new Phrase(key, headerFont));
            items.AddCell(new Phrase(value, valueFont));
            return items;
        }

        /// <summary>
        /// Handlers for the start and end of each page, attached to the writer in the constructor;
        /// both are empty, so pages get no extra content from them.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
