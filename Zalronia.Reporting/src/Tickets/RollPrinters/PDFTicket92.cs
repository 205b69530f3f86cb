/*
 * Builds PDF weighbridge tickets, either on a narrow roll page or on A4 for email, and returns
 * them in a memory stream. The constructor fixes the page size and binds a PdfWriter to the
 * document and stream. GeneratePDF then opens the document, writes one page group per ticket
 * through GenerateReportData, optionally applies print settings, and closes it. Each ticket is
 * laid out as a stack of small two-column key/value tables, followed by fixed declaration texts,
 * signature images and, for email, attached photos. Company details come from the thread-static
 * Sender, which must be set before GenerateReportData runs.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using FenbeNia;
using Image = iTextSharp.text.Image;
using Font = iTextSharp.text.Font;
using Common = FenbeNia;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket92 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; GeneratePDF
        /// passes it on to SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite;
        [ThreadStatic]
        public static CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Set in the constructor, where it picks the page size, and again in GeneratePDF, where it
        /// picks column and table widths, so the two calls can disagree.
        /// </summary>
        private bool emailTicket = false;

        /// <summary>
        /// headerFont and textFontBold share the same settings, as do valueFont and textFont; the
        /// 20-point titleFont is the only other size.
        /// </summary>
        private Font titleFont = FontFactory.GetFont("Helvetica", (float)20, Font.BOLD, BaseColor.BLACK);
        private Font headerFont = FontFactory.GetFont("Helvetica", (float)10, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", (float)10, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", (float)10, Font.NORMAL, BaseColor.BLACK);
        private Font textFontBold = FontFactory.GetFont("Helvetica", (float)10, Font.BOLD, BaseColor.BLACK);
       
        /// <summary>
        /// Padding is passed on in left, right, top, bottom order, which is the order Document's
        /// constructor takes, so it differs from the parameter order here.
        /// </summary>
        public PDFTicket92(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight, bool email)
        {
            emailTicket = email;
            if (emailTicket)
            {
                PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            }
            else
            {
                // GetRectangle reads the string as width then height in points, giving a 190 by
                // 567 point roll page.
                PDFDocument = new Document(PageSize.GetRectangle("190 567"), paddingLeft, paddingRight, paddingTop, paddingBottom);
            }

            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // Attaches the page event hooks defined at the end of this class.
            pdfWrite.PageEvent = new itsEvents();

            // With CloseStream false, closing the document leaves DocumentMemoryStream open; with
            // true it is closed along with the document, and the caller can then only use members
            // such as ToArray that still work on a closed memory stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public System.IO.MemoryStream GeneratePDF(List<Common.RollPrinterHelper.PdfTicket> data, CompanyInformation sender, string printInteraction, bool email)
        {
            // Sender is static per thread, so the most recent GeneratePDF call on this thread sets
            // the company details for every instance on it.
            Sender = sender;
            emailTicket = email;

            // The document is opened and closed within this one call, so each instance produces a
            // single PDF.
            PDFDocument.Open();

            GenerateReportData(data);

            if (!String.IsNullOrEmpty(printInteraction))
            {
                // Called before Close, while the writer still accepts changes to the document.
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            if (!CloseStream)
            {
                // Writing leaves the position at the end of the stream; rewinding lets the caller
                // read from the start.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<Common.RollPrinterHelper.PdfTicket> data)
        {
            try
            {

            

                // Each ticket is written in full and ends with NewPage, so every ticket starts on
                // a fresh page; on the roll size any overflow continues onto further pages.
                foreach (Common.RollPrinterHelper.PdfTicket ticket in data)
                {

                    // When the company has a header image URL, it is placed at the top of every
                    // ticket.
                    if (Sender.ImgRollPrinterHeaderUrl != null)
                    {
                        iTextSharp.text.Image imgInfo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl, 62, 62);
                        PDFDocument.Add(imgInfo);
                    }

                    // AddKeyValue uses these two values as relative
                    // column widths, so on a roll the key column takes 40 of 100 parts and in an
                    // email 10 of 70 parts (about 14%), which leaves more room for values on A4.
                    int keyWidth = (emailTicket == true) ? 10 : 40;
                    float valueWidth = 60;

                    PdfPTable table = CreateTable(new float[] { 100 }, 0, 0, "none");
                    table.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.WidthPercentage = (emailTicket == true) ? 30 : 98;


                    // The ticket number prints as outlet code followed by number, so outlet "ABC"
                    // and number "123" give "ABC123".
                    PDFDocument.Add(AddKeyValue("Ticket No", ticket.OutletCode + ticket.TicketNo, keyWidth, valueWidth, headerFont, textFontBold));
                  
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("Waste Carrier", Sender.WasteCarrierNo, keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("Site Licence", ticket.OutletWasteCode, keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("SIC Code", ticket.SICCode, keyWidth, valueWidth));
                    // The date is formatted with the current culture; a missing date prints an
                    // empty value.
                    PDFDocument.Add(AddKeyValue("Date", ticket.Date.HasValue ? ticket.Date.ToString() : "", keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("In / Out", ticket.Direction, keyWidth, valueWidth));

                    // Deliveries show the skip ticket; collections show the material ticket only
                    // when it differs from the ticket number, so the same number is not printed
                    // twice.
                    if (ticket.Type == Core.OperationJobType.Delivery)
                    {
                        PDFDocument.Add(AddKeyValue("Skip Ticket", ticket.SkipTicketNo, keyWidth, valueWidth));
                    }
                    else if (ticket.Type == Core.OperationJobType.Collection && ticket.MaterialTicketNo != ticket.TicketNo)
                    {
                        PDFDocument.Add(AddKeyValue("Material Ticket", ticket.MaterialTicketNo, keyWidth, valueWidth));
                    }

                    StringBuilder deliveryAddress = new StringBuilder();
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressNo))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressNo + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressName))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressName + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressLine1 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressLine2 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressLine3 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressLine4 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                    {
                        deliveryAddress.Append(ticket.DeliveryAddressPostcode + "\n");
                    }

                    // The external reference prints as a VAT number only for outlet type "B" in
                    // either case, and only when it is non-empty.
                    if (ticket.OutletType != null && ticket.OutletType.ToUpper() == "B" && !String.IsNullOrEmpty(ticket.DeliveryAddressExtRef1))
                    {
                        PDFDocument.Add(AddKeyValue("Vat Number", ticket.DeliveryAddressExtRef1, keyWidth, valueWidth));
                    }

                    PDFDocument.Add(AddKeyValue("Delivery", deliveryAddress.ToString(), keyWidth, valueWidth));

                    // Tare weight jobs print no order number.
                    if (ticket.Type != Zalronia.Core.OperationJobType.TareWeight)
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", ticket.OrderNo, keyWidth, (int)valueWidth));
                    }


                    PDFDocument.Add(AddKeyValue("Vehicle Reg", ticket.Vehicle, keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", ticket.CarrierReg, keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", ticket.HaulierRef, keyWidth, valueWidth));
                    PDFDocument.Add(AddKeyValue("Cust Order No", ticket.CustomerOrderNo, keyWidth, valueWidth));

                    decimal CalculatedNetTotal = 0;
                    // Each item adds its own block of rows and, when it has a net weight, adds
                    // that weight to the running total.
                    foreach (Common.RollPrinterHelper.PdfTicketItem item in ticket.TicketItems)
                    {
                        PDFDocument.Add(AddKeyValue("Product", item.ProductDescription, keyWidth, valueWidth));
                        // The EWC rows appear when either code or description is present; a
                        // missing one prints as empty and both are trimmed.
                        if (!String.IsNullOrEmpty(item.EWCCode) || !String.IsNullOrEmpty(item.EWCDescription))
                        {
                            PDFDocument.Add(AddKeyValue("EWC Code", (item.EWCCode ?? "").Trim(), keyWidth, valueWidth));
                            PDFDocument.Add(AddKeyValue("EWC Desc", (item.EWCDescription ?? "").Trim(), keyWidth, valueWidth));
                        }
                        PDFDocument.Add(AddKeyValue("Container", item.Container, keyWidth, valueWidth));
                      
	                        // Unit price is left off for the outlet codes "MIN" and "MOU".
	                        if (ticket.OutletCode != "MIN" && ticket.OutletCode != "MOU")
                            {
                        PDFDocument.Add(AddKeyValue("Unit Price", item.PPU, keyWidth, valueWidth));
                            }
                        // Removing ".00" shortens whole weights, so "1250.00" prints as "1250 kg";
                        // an empty weight prints an empty value with no unit.
                        PDFDocument.Add(AddKeyValue("Net", !String.IsNullOrEmpty(item.NetWeight) ? item.NetWeight.Replace(".00", "") + " kg" : "", keyWidth, valueWidth, headerFont, valueFont, 0.5f));

                        if (!String.IsNullOrEmpty(item.NetWeight))
                        {
                            // Every non-empty NetWeight must parse as a decimal in the current
                            // culture. Otherwise an exception ends the loop and is passed on to
                            // the caller.
                            CalculatedNetTotal = CalculatedNetTotal + Convert.ToDecimal(item.NetWeight);
                        }
                    }
                    // GrossWeight and TareWeight must be non-null here because Replace is called
                    // on them directly.
                    PDFDocument.Add(AddKeyValue("Total Gross", ticket.GrossWeight.Replace(".00", "") + " kg", keyWidth, valueWidth, headerFont, headerFont, 0f));
                    // The empty key leaves the label column blank, so the weighing time sits
                    // directly under the gross weight row.
                    PDFDocument.Add(AddKeyValue("", ticket.GrossWeightDateTime.HasValue ? ticket.GrossWeightDateTime.Value.ToString() : "", keyWidth, (int)valueWidth, valueFont, valueFont, 0.5f));

                    PDFDocument.Add(AddKeyValue("Total Tare", ticket.TareWeight.Replace(".00", "") + " kg", keyWidth, valueWidth, headerFont, headerFont, 0f));
                    PDFDocument.Add(AddKeyValue("", ticket.TareWeightDateTime.HasValue ? ticket.TareWeightDateTime.Value.ToString() : "", keyWidth, (int)valueWidth, valueFont, valueFont, 0.5f));

                    // The total is recomputed from the item strings rather than taken from the
                    // ticket; items "1250.00" and "300.50" give 1550.50, which prints as "1550.50
                    // kg" because only ".00" is removed.
                    PDFDocument.Add(AddKeyValue("Total Net", CalculatedNetTotal.ToString().Replace(".00", "")+" kg", keyWidth, valueWidth, headerFont, headerFont, 0.5f));


                    // Items whose description contains "deductible" or "deduction" in any case are
                    // summed by NetWeightValue; every ProductDescription must be non-null because
                    // ToLower is called on it, and with no matches the sum is 0, so no deduction
                    // rows print.
                    decimal? DeductibleTotal = ticket.TicketItems.Where(a => a.ProductDescription.ToLower().Contains("deductible") || a.ProductDescription.ToLower().Contains("deduction")).Sum(a => a.NetWeightValue);
                    if (DeductibleTotal > 0)
                    {
                        PDFDocument.Add(AddKeyValue("Deduction", "-" + DeductibleTotal.ToString().Replace(".00", "")+" kg", keyWidth, valueWidth, headerFont, headerFont, 0.5f));
                        // The shown net is the item total minus the deductions, so 1550.50 minus
                        // 50 gives 1500.50 kg.
                        PDFDocument.Add(AddKeyValue("Net", (CalculatedNetTotal - (DeductibleTotal.HasValue ? DeductibleTotal.Value : 0)).ToString()+" kg", keyWidth, valueWidth, headerFont, headerFont, 0.5f));
                    }

                    // For outlet "RGI" only Net, VAT and Gross are printed, whatever
                    // PrintCashValues says; Received, Method and Auth No appear only through the
                    // PrintCashValues branch.
                    if (ticket.OutletCode == "RGI")
                    {
                        //always print cash prices for this outlet.
                        PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, keyWidth, valueWidth));
                        PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, keyWidth, valueWidth));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, keyWidth, valueWidth));
                    }
                    else
                    {
                        if (ticket.PrintCashValues)
                        {
                            PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, keyWidth, valueWidth));
                            PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, keyWidth, valueWidth));
                            PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, keyWidth, valueWidth));
                            PDFDocument.Add(AddKeyValue("Received", ticket.PaymentReceived, keyWidth, valueWidth));
                            PDFDocument.Add(AddKeyValue("Method", ticket.PaymentMethod, keyWidth, valueWidth));
                            // The authorisation number row is added only when one was recorded.
                            if (!String.IsNullOrEmpty(ticket.PaymentCreditAuthNo))
                            {
                                PDFDocument.Add(AddKeyValue("Auth No", ticket.PaymentCreditAuthNo, keyWidth, valueWidth));
                            }
                        }
                    }
                    if(!String.IsNullOrEmpty(ticket.PenCode))
                    {
                        PDFDocument.Add(AddKeyValue("Pen",ticket.PenCode,keyWidth, valueWidth));
                    }

                    // The leading line break leaves a blank line between the data rows and the
                    // first heading.
                    PDFDocument.Add(AddSingleText("\r\nInwards", textFontBold));
                    PDFDocument.Add(AddSingleText("I certify that the material below is my own property or that I have full authority to sell it to you and that this load does not contain the following: Liquid Refrigerants (CFCs & HCFCs), PCBs (other than those found in white goods and automotive shells), Asbestos, Radioactive Material, or Pressurised Cylinders.", textFont));

                    PDFDocument.Add(AddSingleText("Outwards", textFontBold));
                    PDFDocument.Add(AddSingleText("I confirm receipt of goods as described below. I confirm that the carrying vehicle is not overweight.", textFont));
                  
                    PDFDocument.Add(AddSingleText("Conditions Of Sale", textFontBold));
                    PDFDocument.Add(AddSingleText("Title of ownership of goods shall not pass to the purchaser until payment has been received in full – Not upon collection or delivery.", textFont));
                    PDFDocument.Add(AddSingleText("For full Terms and Conditions of Sale please visit www.metalyard.example (http://www.metalyard.example)", textFont));

                    PDFDocument.Add(AddSingleText("Declaration", textFontBold));
                    PDFDocument.Add(AddSingleText("Declaration that the waste hierarchy has been considered.\r\n(Prevention, Prepare for reuse, recycling, other recovery, disposal).", textFont));
                    PDFDocument.Add(AddSingleText("[  ] Tick Box", textFontBold));
                    

                    // One column, so each signature label and each image takes a row of its own.
                    PdfPTable footerTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                    if (emailTicket)
                    {
                        footerTable.WidthPercentage = 30;
                    }
                    else { footerTable.WidthPercentage = 98; }
                    footerTable.SetWidths(new float[] { 100 });
                    footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    if (ticket.DriverSignature != null)
                    {
                        footerTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        // DefaultCell settings apply to cells added afterwards, so the label stays
                        // left-aligned and the signature image is centred.
                        footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;


                        System.Drawing.Image SignatureImage = ticket.DriverSignature;
                        // The signature is copied into a 32-bit ARGB bitmap before conversion;
                        // both copies are disposed once the cell holds the converted image, while
                        // ticket.DriverSignature itself is not disposed here.
                        var cloned = new Bitmap(SignatureImage);
                        Bitmap clone = cloned.Clone(new System.Drawing.Rectangle(0, 0, cloned.Width, cloned.Height),
                            System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                        footerTable.AddCell(Image.GetInstance(clone, System.Drawing.Imaging.ImageFormat.Gif));

                        cloned.Dispose();
                        clone.Dispose();
                    }

                    if (ticket.OperatorSignature != null)
                    {

                        // Reset to left because the driver block leaves the default alignment
                        // centred.
                        footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        footerTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        System.Drawing.Image OSignatureImage = ticket.OperatorSignature;
                        var cloned1 = new Bitmap(OSignatureImage);
                        Bitmap clone1 = cloned1.Clone(new System.Drawing.Rectangle(0, 0, cloned1.Width, cloned1.Height),
                            System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                        footerTable.AddCell(Image.GetInstance(clone1, System.Drawing.Imaging.ImageFormat.Gif));

                        cloned1.Dispose();
                        clone1.Dispose();
                    }

                    PDFDocument.Add(footerTable);

                    if (emailTicket && ticket.AssociatedImagesRaw != null)
                    {
                        // Attached photos are added only to emailed tickets that carry a list of
                        // them (tickets of other event types have none), one per row, at half
                        // the page width.
                        PdfPTable imagesTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                        imagesTable.WidthPercentage = 50;

                        imagesTable.SetWidths(new float[] { 100 });
                        imagesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        imagesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        //AssociatedImagesRaw 
                        foreach (byte[] img in ticket.AssociatedImagesRaw)
                        {
                            // GetInstance works out the image format from the bytes themselves.
                            imagesTable.AddCell(Image.GetInstance(img));
                        }
                        PDFDocument.Add(imagesTable);
                    }

                    // Starts the next ticket on a new page; after the last ticket this only marks
                    // a new page, which iText leaves out of the output if nothing is added to it.
                    PDFDocument.NewPage();
                }

            }
            catch (Exception exMessage)
            {
                var error = exMessage.Message;
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the original failure.
                throw;
            }
        }

        /// <summary>
        /// Builds one row as a two-column table whose widths are relative parts, so 40 and 60 split
        /// the row 40/60 of its width; the key is set in headerFont and the value in valueFont.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");

            // Line spacing is 1.5 times the font size, so a value with embedded newlines, such as
            // the delivery address, spreads over spaced lines within one cell.
            table.DefaultCell.SetLeading(0, 1.5f);
            // Fixed at 98% here whatever the layout, unlike the email-dependent widths of the
            // other tables.
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));

            return table;
        }
            /// <summary>
            /// Page event hooks whose bodies are empty, so attaching them adds nothing to any page.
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
