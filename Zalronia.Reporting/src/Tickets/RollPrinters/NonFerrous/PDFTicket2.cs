/*
 * Renders a list of weighbridge tickets into one in-memory PDF sized for a roll printer 80 points
 * wide. The constructor creates the document, the memory stream and the writer; GeneratePDF then
 * stores the sending company in a per-thread field, opens the document and writes each ticket in
 * turn. Each ticket is a stack of small tables: a company header, key/value rows for ticket
 * details, one block per line item, weight and payment totals, fixed declarations and optional
 * signatures. Tickets follow one another with no explicit page break. The document is closed at
 * the end of the call, and the stream is then returned.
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
    public class PDFTicket2 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document, which GeneratePDF passes to SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite = null;
        /// <summary>
        /// Static per thread and reassigned on every GeneratePDF call, so concurrent generations
        /// on other threads do not replace it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender = null;
        private BaseColor textColor = BaseColor.BLACK;


        /// <summary>
        /// All fonts are 3-point black Helvetica to suit the narrow page. The bold fonts label keys
        /// and headings, and the normal fonts carry values and declaration text.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 3, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);
        private Font textFontBold = FontFactory.GetFont("Helvetica", 3, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// ticketHeight is joined after "80 " and parsed by PageSize.GetRectangle, so it must be a
        /// number as text; for example, "200" gives an 80 by 200 point page.
        /// </summary>
        public PDFTicket2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // The Document constructor takes its margins as left, right, top, bottom, so the
            // padding arguments are reordered here.
            PDFDocument = new Document(PageSize.GetRectangle("80 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes DocumentMemoryStream; the caller can
            // then still use ToArray but cannot read the stream or set its position.
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction, bool useBatchTicketNo)
        {
            // This must be set before GenerateReportData runs, because every ticket's header reads
            // its company details from it.
            Sender = sender;
            PDFDocument.Open();
            GenerateReportData(data, useBatchTicketNo);
            // Print settings are applied only when printInteraction is non-empty, and only after
            // the content is written and while the writer is still open.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            // The position is reset only when the stream is still open, because setting Position
            // on a closed MemoryStream throws.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception stops output at the failing element and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> tickets, bool useBatchTicketNo)
        {
            try
            {
                // Every ticket is appended to the same document directly after the previous one.
                foreach (PdfTicket data in tickets)
                {
                    PdfPTable header = CreateTable(new float[] { 100 }, 0, 0, "none");
                    header.WidthPercentage = 98;
                    header.SetWidths(new float[] { 100 });
                    header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The image returned for the header URL fills the first centred cell, above
                    // the company text.
                    Image img1 = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);                   
                    header.AddCell(img1);                    
                    // Null company fields join as empty text, so a missing line still produces its
                    // line break.
                    header.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n", valueFont));
                    PDFDocument.Add(header);

                    // 40 and 60 are relative widths, so each key/value row splits its 98% table
                    // width into 40% for the label and 60% for the value.
                    int i = 40;
                    int iWidth = i + 20;

                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, i, iWidth));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, i, iWidth));
                    PDFDocument.Add(AddKeyValue("SIC Code", data.SICCode, i, iWidth));
                    PDFDocument.Add(AddKeyValue("Date", data.Date != null ? data.Date.ToString() : "", i, iWidth));
                    // Only Weigh prints "Purchase"; every other type, Weigh2Weigh included, prints
                    // "Sell".
                    PDFDocument.Add(AddKeyValue("Type", data.Type == OperationJobType.Weigh ? "Purchase" : "Sell", i, iWidth));
                    PDFDocument.Add(AddKeyValue("Pay Type", data.PaymentMethodSelected, i, iWidth));
                    // The outlet code is joined directly to the number; for example, code "AB"
                    // with number 123 gives "AB123".
                    PDFDocument.Add(AddKeyValue("Ticket No", data.OutletCode + (useBatchTicketNo ? data.BatchTicketNo : data.TicketNo), i, iWidth));

                    #region -- weighbridge refs --

                    // Each reference row is added only when its value is non-empty, and the rows
                    // are labelled Vat No, Seal No and Trailer No in turn.
                    if (!string.IsNullOrEmpty(data.WeighbridgeRef1))
                    {
                        PDFDocument.Add(AddKeyValue("Vat No", data.WeighbridgeRef1, i, iWidth));
                    }
                    if (!string.IsNullOrEmpty(data.WeighbridgeRef2))
                    {
                        PDFDocument.Add(AddKeyValue("Seal No", data.WeighbridgeRef2, i, iWidth));
                    }
                    if (!string.IsNullOrEmpty(data.WeighbridgeRef3))
                    {
                        PDFDocument.Add(AddKeyValue("Trailer No", data.WeighbridgeRef3, i, iWidth));
                    }

                    #endregion

                    // Non-empty address parts are each followed by "\n". If all parts are empty,
                    // the Delivery row is still printed, with an empty value.
                    StringBuilder strDeliveryAddress = new StringBuilder();
                    if (!string.IsNullOrEmpty(data.DeliveryAddressNo)) { strDeliveryAddress.Append(data.DeliveryAddressNo + "\n"); }
                    if (!string.IsNullOrEmpty(data.DeliveryAddressName)) { strDeliveryAddress.Append(data.DeliveryAddressName + "\n"); }
                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine1)) { strDeliveryAddress.Append(data.DeliveryAddressLine1 + "\n"); }
                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine2)) { strDeliveryAddress.Append(data.DeliveryAddressLine2 + "\n"); }
                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine3)) { strDeliveryAddress.Append(data.DeliveryAddressLine3 + "\n"); }
                    if (!string.IsNullOrEmpty(data.DeliveryAddressLine4)) { strDeliveryAddress.Append(data.DeliveryAddressLine4 + "\n"); }
                    if (!string.IsNullOrEmpty(data.DeliveryAddressPostcode)) { strDeliveryAddress.Append(data.DeliveryAddressPostcode + "\n"); }

                    PDFDocument.Add(AddKeyValue("Delivery", strDeliveryAddress.ToString(), i, iWidth));
                    PDFDocument.Add(AddKeyValue("Vehicle Reg", data.Vehicle, i, iWidth));

                    if (!string.IsNullOrEmpty(data.SupplierCode))
                    {
                        PDFDocument.Add(AddKeyValue("Haulier", data.SupplierCode, i, iWidth));
                    }

                    if (!string.IsNullOrEmpty(data.CustomerOrderNo))
                    {
                        PDFDocument.Add(AddKeyValue("Cust Order No", data.CustomerOrderNo, i, iWidth));
                    }

                    // Accumulates every item's net weight, whatever the ticket type. This sum
                    // feeds the Total Net row.
                    decimal netTotal = default(decimal);
                    foreach (var lineItem in data.TicketItems)
                    {
                        PDFDocument.Add(AddKeyValue("Product", lineItem.ProductDescription, i, iWidth));

                        // Both values are printed when either one is present; a null code or
                        // description prints as empty.
                        if (!string.IsNullOrEmpty(lineItem.EWCCode) || !string.IsNullOrEmpty(lineItem.EWCDescription))
                        {
                            PDFDocument.Add(AddKeyValue("EWC Code", (lineItem.EWCCode ?? "").Trim(), i, iWidth));
                            PDFDocument.Add(AddKeyValue("EWC Desc", (lineItem.EWCDescription ?? "").Trim(), i, iWidth));
                        }

                        if (!string.IsNullOrEmpty(lineItem.Container))
                        {
                            PDFDocument.Add(AddKeyValue("Container", lineItem.Container, i, iWidth));
                        }

                        // Weigh tickets show Net, PPU and Total for each item; other types show
                        // only Net, passed through the seven-argument AddKeyValue overload.
                        if (data.Type == OperationJobType.Weigh)
                        {
                            // Replace strips every ".00" occurrence, so "1250.00" prints as "1250
                            // kg" while "1250.50" is left unchanged.
                            PDFDocument.Add(AddKeyValue("Net", !string.IsNullOrEmpty(lineItem.NetWeight) ? (lineItem.NetWeight.Replace(".00", "") + " kg") : "", i, iWidth));  
                            PDFDocument.Add(AddKeyValue("PPU", lineItem.PPU, i, iWidth));
                            // A missing price counts as 0, and a negative price is printed as its
                            // absolute value. For example, -12.5 and 12.5 both print as
                            // two-decimal currency in the current culture.
                            decimal total = lineItem.TotalPriceValue != null ? lineItem.TotalPriceValue.Value : 0;
                            if (total < 0)
                            {
                                total = total * -1;
                            }
                            
                            PDFDocument.Add(AddKeyValue("Total", string.Format("{0:C2}", total), i, iWidth, headerFont, valueFont, 0.1f));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Net", !string.IsNullOrEmpty(lineItem.NetWeight) ? (lineItem.NetWeight.Replace(".00", "") + " kg") : "", i, iWidth, headerFont, valueFont, 0.1f));
                        }
                        if (!string.IsNullOrEmpty(lineItem.NetWeight))
                        {
                            // The text is parsed with the current culture; a non-numeric weight
                            // throws here and ends the whole generation.
                            netTotal += Convert.ToDecimal(lineItem.NetWeight);
                        }
                    }
                    // For Weigh2Weigh, gross and tare come from the first item only, while Total
                    // Net covers all items. First throws when TicketItems is empty, so the null
                    // check only guards against a null first element.
                    if (data.Type == OperationJobType.Weigh2Weigh)
                    {
                        var item = data.TicketItems.First();
                        if (item != null)
                        {
                            PDFDocument.Add(AddKeyValue("Total Gross", item.GrossWeight.Replace(".00", "") + " kg", i, iWidth));
                            PDFDocument.Add(AddKeyValue("Total Tare", item.TareWeight.Replace(".00", "") + " kg", i, iWidth));
                            // A decimal sum keeps its scale. For example, "1250.00" plus "300.00"
                            // gives 1550.00, which prints as "1550 kg", while plus "300.50" gives
                            // "1550.50 kg".
                            PDFDocument.Add(AddKeyValue("Total Net", netTotal.ToString().Replace(".00", "") + " kg", i, iWidth));
                        }
                      
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Total Net", netTotal.ToString().Replace(".00", "") + " kg", i, iWidth));
                    }
                    // Payment values are printed as given and appear only on Weigh tickets.
                    if (data.Type == OperationJobType.Weigh)
                    {
                        PDFDocument.Add(AddKeyValue("Net", data.PaymentNett, i, iWidth));
                        PDFDocument.Add(AddKeyValue("VAT", data.PaymentVatt, i, iWidth));
                        PDFDocument.Add(AddKeyValue("Gross", data.PaymentGross, i, iWidth));
                    }
                    // The leading "\r\n" adds a blank line before the declarations. These fixed
                    // texts are printed on every ticket, whatever its type.
                    PDFDocument.Add(AddSingleText("\r\nInwards", textFontBold));
                    PDFDocument.Add(AddSingleText("I certify that the material below is my own property or that I have full authority to sell it to you and that this load does not contain the following: Liquid Refrigerants (CFCs & HCFCs), PCBs (other than those found in white goods and automotive shells), Asbestos, Radioactive Material, or Pressurised Cylinders.", textFont));
                    PDFDocument.Add(AddSingleText("Outwards", textFontBold));
                    PDFDocument.Add(AddSingleText("I confirm receipt of goods as described below. I confirm that the carrying vehicle is not overweight.", textFont));
                    PDFDocument.Add(AddSingleText("Declaration", textFontBold));
                    PDFDocument.Add(AddSingleText("Declaration that the waste hierarchy has been considered.\r\n(Prevention, Prepare for reuse, recycling, other recovery, disposal).", textFont));
                    PDFDocument.Add(AddSingleText("[  ] Tick Box", textFontBold));

                    // The signature block is added only when at least one signature exists. Labels
                    // are left-aligned and images centred, and the default alignment is set before
                    // each AddCell, because each cell takes the default at the moment it is added.
                    if (data.DriverSignature != null || data.OperatorSignature != null)
                    {
                        PdfPTable footer = CreateTable(new float[] { 100 }, 4, 0, "none");
                        footer.WidthPercentage = 98;
                        footer.SetWidths(new float[] { 100 });
                        footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        if (data.DriverSignature != null)
                        {
                            footer.AddCell(new Phrase("Driver's Signature", headerFont));

                            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            // White, the colour of the page, is put where the signature image is
                            // transparent.
                            footer.AddCell(Image.GetInstance(data.DriverSignature, BaseColor.WHITE));
                        }
                        if (data.OperatorSignature != null)
                        {
                            // The driver branch may have left the alignment centred, so it is
                            // reset to left before the operator label.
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
                String ssex1 = ex1.Message;
                // A bare throw keeps the original stack trace, and everything added before the
                // failure stays in the document.
                throw;
            }
        }
        
        /// <summary>
        /// Builds a two-column row with a bold key and a normal value. keyWidth and valueWidth are
        /// relative, so 40 and 60 split the 98% table width 40:60.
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
        /// Both page-event overrides are empty, so no per-page header or footer is drawn.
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
