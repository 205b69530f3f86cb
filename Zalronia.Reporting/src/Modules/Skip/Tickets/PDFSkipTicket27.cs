/*
 * Renders a list of skip job records as a PDF held in memory, one page per record, on a page 140
 * points wide and as tall as the caller asks. The constructor creates the document, writer and
 * stream that the base class exposes. GeneratePDF must be called next, once: it stores the company
 * details, opens the document, lets GenerateReportData add each record's rows, closes the document
 * and returns the stream. Each label and value row is its own two-column table, built by one of
 * the AddKeyValue helpers, and the helpers differ only in their fonts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using LanbeZo;
using FenbeNia;


namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket27: PDFBase
    {
         /// <summary>
         /// Writer that ties PDFDocument to DocumentMemoryStream; it is created in the constructor
         /// and kept so the page event handler and stream-closing flag can be set on it.
         /// </summary>
         PdfWriter pdfWrite;
       
        
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Stays null until GeneratePDF sets it, and GenerateReportData reads it without a null
        /// check, so rendering has to go through GeneratePDF with real company details.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Row fonts are all black Helvetica in 6, 7 or 8 point; the AddKeyValue helpers choose
        /// among them by which label and value fonts they use.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 6,Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 6, Font.NORMAL, BaseColor.BLACK);
        Font valueFontBold = FontFactory.GetFont("Helvetica", 6, Font.BOLD, BaseColor.BLACK);
        Font valueFontBoldLarger = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font valueFontBoldEvenLarger = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

        Font headerFontLarger = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font valueFontLarger = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font valueFontEvenLarger = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 6, Font.NORMAL, BaseColor.BLACK);


        public PDFSkipTicket27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // GetRectangle parses a "width height" string, so a ticketHeight of "600" gives a 140
            // by 600 point page; the margins go to Document as left, right, top, bottom, which is
            // a different order from this constructor's parameters.
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.GetRectangle("140" + " " + ticketHeight),paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is true, closing the document also closes the memory stream;
            // when false, the stream stays open for the caller to read.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

       
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // A closed MemoryStream throws if its Position is set, so the stream is rewound only
            // when it is still open, letting the caller read it from the first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }


        private void GenerateReportData(List<FenbeNia.SkipJobHelper.SkipJobDetails> data)
        {
            try
            {
                var imgTicket = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // Each record fills its own page because NewPage is called at the end of every
                // pass.
                foreach (var item in data)
                {

                    // The header image is loaded again for every record; if it comes back null,
                    // the table holds only the company address cell.
                    Image imageHeader   = TransalateImageUrlToImage(CompanyInfo.ImgRollPrinterHeaderUrl);
                    PdfPTable tableCmp = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    tableCmp.WidthPercentage = 98;
                    tableCmp.SetWidths(new float[] { 100f });
                    tableCmp.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Both cells are added through the default cell, so the 50 point fixed height
                    // applies to the image and to the address text.
                    tableCmp.DefaultCell.FixedHeight = 50f;

                    if (imageHeader != null)
                    {
                        // Scales the logo to fit within 100 by 50 points while keeping its aspect
                        // ratio.
                        imageHeader.ScaleToFit(100, tableCmp.DefaultCell.FixedHeight);
                        tableCmp.SetTotalWidth(new float[] { imageHeader.ScaledWidth });
                        tableCmp.AddCell(imageHeader);
                    }
                    // The address parts are joined even when some are empty, so a missing part
                    // leaves a blank line in the cell.
                    tableCmp.AddCell(new Phrase(CompanyInfo.Name + "\n" + CompanyInfo.Address1 + "\n"
                        + CompanyInfo.Address2 + "\n" + CompanyInfo.Address3 + "\n" + CompanyInfo.Postcode + "\n" + CompanyInfo.Phone + "\n", valueFont));
                    PDFDocument.Add(tableCmp);

                    PDFDocument.Add(AddKeyValue("VAT Reg", CompanyInfo.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site License", CompanyInfo.LicenceNo, 40, 60));
                    // ToString on the date follows the current culture's date format.
                    PDFDocument.Add(AddKeyValue("Date", (item.Date != null)? item.Date.ToString() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", item.TicketNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account No", item.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account", item.AccountName, 40, 60));
                    StringBuilder deliveryAddress = new StringBuilder();

                    // Only non-empty parts are added, each ending with a newline, so a name "Yard"
                    // and a postcode "AB1" give "Yard\nAB1\n" with no blank lines between them.
                    if (!string.IsNullOrEmpty(item.DelliveryAddressNo)) deliveryAddress.Append(item.DelliveryAddressNo + "\n");
                    if (!string.IsNullOrEmpty(item.DeliveryAddressName)) deliveryAddress.Append(item.DeliveryAddressName + "\n");
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1)) deliveryAddress.Append(item.DeliveryAddressLine1 + "\n");
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2)) deliveryAddress.Append(item.DeliveryAddressLine2 + "\n");
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3)) deliveryAddress.Append(item.DeliveryAddressLine3 + "\n");
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4)) deliveryAddress.Append(item.DeliveryAddressLine4 + "\n");
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode)) deliveryAddress.Append(item.DeliveryAddressPostcode + "\n");

                    PDFDocument.Add(AddKeyValue("Delivery",deliveryAddress.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("SIC Code", item.SICCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Order Number", item.OrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValueLarger("Vehicle Reg", item.Vehicle, 40, 60, true));
                    PDFDocument.Add(AddKeyValue("Carrier Reg",item.WasteCarrierLicense, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", item.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", item.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", item.Area, 40, 60));
                    PDFDocument.Add(AddKeyValueLarger("EWC Code", item.EWCCode, 40, 60, true));
                    PDFDocument.Add(AddKeyValueLarger("Product", item.WasteTypeDescription, 40, 60, true));
                    PDFDocument.Add(AddKeyValue("Container", item.Product, 40, 60));

                    // The weight block (gross, tare, net and quantity) appears only when a net
                    // weight exists; a missing gross or tare still prints its label with an empty
                    // value.
                    if (item.TipWeight != null)
                    {
                        if (item.TipGross != null)
                        {
                            // Only a trailing ".000" or ".00" is stripped, so "12.000" becomes "12".
                            // A value such as "12.500" or "12.005" passes through unchanged.
                            string gross =  TrimZeroFraction(item.TipGross.ToString());
                            PDFDocument.Add(AddKeyValue("Gross", gross, 40, 60, true));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Gross", "", 40, 60, true));
                        }
                        if (item.TipTare != null)
                        {
                            string tare = TrimZeroFraction(item.TipTare.ToString());
                            PDFDocument.Add(AddKeyValue("Tare", tare, 40, 60, true));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Tare", "", 40, 60, true));
                        }

                        if (item.TipWeight != null)
                        {
                            string net = TrimZeroFraction(item.TipWeight.ToString());
                            PDFDocument.Add(AddKeyValue("Net", net, 40, 60, true));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Net", "", 40, 60, true));
                        }

                        // Convert.ToString on a null object returns an empty string, so a missing
                        // quantity prints as a blank value.
                        PDFDocument.Add(AddKeyValueLarger("Quantity", Convert.ToString((object)item.TipQty), 40, 60, true));

                    }

                    #region "Cash"
                    // An empty row that spaces the payment section from the rows above it.
                    PDFDocument.Add(AddKeyValue("", "", 40, 60));
                    if (item.CashSale)
                    {                      
                        // The "C" format uses the current thread culture, so under en-GB 12.5
                        // prints as "£12.50".
                        PDFDocument.Add(AddKeyValue("Net", string.Format("{0:C}", item.PaymentNetIncExtraChrgs), 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", string.Format("{0:C}", item.PaymentVATIncExtraChrgs), 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", string.Format("{0:C}", item.PaymentTotalIncExtraChrgs), 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", item.PaymentTypeString, 40, 60));
                    }
                    // The authorisation number is printed only for a cash sale that has a
                    // non-empty code.
                    if (item.CashSale && !string.IsNullOrEmpty(item.PaymentAuthenticationCode))
                        PDFDocument.Add(AddKeyValue("Auth No", item.PaymentAuthenticationCode, 40, 60));
                    #endregion
                    #region "OUTLET TICKET NO "
                    if (!string.IsNullOrWhiteSpace(item.WeighbridgeBatchTicketNo))
                    {
                        // Every run of non-digits is removed, so "WB-00123/A" prints as "00123".
                        string ticketNo = System.Text.RegularExpressions.Regex.Replace(item.WeighbridgeBatchTicketNo, @"\D+", "");
                        PDFDocument.Add(AddKeyValueBold("OUTLET TICKET NO", ticketNo, 40,60));
                    }
                    #endregion


                    PDFDocument.Add(AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));
                    // A single-column table; each label and signature image below goes into its
                    // own row.
                    PdfPTable tableSignature = CreateTable(new float[] { 100f }, 4, 0, "none");
                    tableSignature.WidthPercentage = 98;
                    tableSignature.SetWidths(new float[] { 100f });
                    tableSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // DefaultCell alignment applies to cells added after it is set, so the label
                    // is added left-aligned and then the alignment switches to centred for the
                    // image.
                    if (item.PdfDriverSignature != null)
                    {
                        tableSignature.AddCell(new Phrase("Driver's Signature", headerFont));
                        tableSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        tableSignature.AddCell(Image.GetInstance(item.PdfDriverSignature, BaseColor.RED));
                    }

                    if (item.PDFWBOperatorSigniture != null)
                    {
                        // Alignment is reset to left here because the driver block above may have
                        // left it centred.
                        tableSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        tableSignature.AddCell(new Phrase("Operator's Signature", headerFont));
                        tableSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        tableSignature.AddCell(Image.GetInstance(item.PDFWBOperatorSigniture, BaseColor.RED));
                    }

                    PDFDocument.Add(tableSignature);
                    // Ends this record's page so the next record starts on a fresh one.
                    PDFDocument.NewPage();
                }
            }           
            catch (Exception ex)
            {
                string str = ex.Message;
                throw;
            }
        }
        /// <summary>
        /// Builds a row with a 6 point bold label and an 8 point bold value; the key and value
        /// widths are relative, so 40 and 60 split the 98 percent table 40 to 60.
        /// </summary>
        private PdfPTable AddKeyValueBold(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable table2 = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table2.WidthPercentage = 98;
            table2.SetWidths(new float[] { keyWidth, valueWidth });
            table2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table2.AddCell(new Phrase(key, headerFont));
            table2.AddCell(new Phrase(value, valueFontBoldEvenLarger));
            return table2;
        }
        /// <summary>
        /// Standard row: a 6 point bold label and a 6 point normal value.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            
            PdfPTable table2 = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table2.WidthPercentage = 98;
            table2.SetWidths(new float[] { keyWidth, valueWidth });
            table2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table2.AddCell(new Phrase(key, headerFont));
            table2.AddCell(new Phrase(value, valueFont));
            return table2;
        }

        /// <summary>
        /// This overload is chosen by its extra bool argument and prints a 7 point bold label and a
        /// 7 point normal value; the weight rows use it.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth,bool biggerFont)
        {
            
            PdfPTable table2 = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table2.WidthPercentage = 98;
            table2.SetWidths(new float[] { keyWidth, valueWidth });
            table2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table2.AddCell(new Phrase(key, headerFontLarger));
            table2.AddCell(new Phrase(value, valueFontLarger));
            return table2;
        }

        /// <summary>
        /// Prints a 7 point bold label and an 8 point normal value, for fields such as vehicle
        /// registration, EWC code, product and quantity.
        /// </summary>
        private PdfPTable AddKeyValueLarger(string key, string value, float keyWidth, float valueWidth, bool biggerFont)
        {

            PdfPTable table2 = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table2.WidthPercentage = 98;
            table2.SetWidths(new float[] { keyWidth, valueWidth });
            table2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table2.AddCell(new Phrase(key, headerFontLarger));
            table2.AddCell(new Phrase(value, valueFontEvenLarger));
            return table2;
        }

        

        /// <summary>
        /// Page event handler attached in the constructor; it overrides no events, so
        /// PdfPageEventHelper's empty defaults run on every page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            
            public itsEvents()
            { 
                

            }
           
        }
    }
}
