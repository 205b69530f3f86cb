/*
 * Builds a roll-printer PDF in memory that is 140 points wide, with one page for each ticket. Each
 * page holds the sender's logo and details, the ticket, account and delivery rows, then either the
 * ticket's item lines or its own product and weight rows, followed by the optional payment, outlet
 * ticket, auth and pen rows, a compliance statement and signatures. The constructor creates the
 * document, stream and writer and attaches the itsEvents page handler. GeneratePDF stores the
 * sender in the thread-static Sender, opens the document, adds every ticket through
 * GenerateReportData, optionally passes the writer to SetupPrint, then closes the document and
 * returns the stream. Each row is a separate small table from the AddKeyValue family, and the
 * method chosen sets the row's font sizes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket27 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Sender is also static, held per thread, and is overwritten on every GeneratePDF call.
        /// Tickets generated at the same time on other threads keep their own site's header.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        //Setup Fonts
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Sizes used by the row builders: 6-point for plain rows, 7-point for weight rows and for
        /// the labels of enlarged rows, and 8-point for enlarged values and, in bold, for the
        /// outlet ticket number.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 6, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 6, Font.NORMAL, BaseColor.BLACK);
        private Font valueFontBold = FontFactory.GetFont("Helvetica", 6, Font.BOLD, BaseColor.BLACK);
        private Font valueFontBoldLarger = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font valueFontBoldEvenLarger = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

        private Font headerFontLarger = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font valueFontLarger = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font valueFontEvenLarger = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

        private Font textFont = FontFactory.GetFont("Helvetica", 6, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// PDF Ticket 27 constructor
        /// </summary>
        /// <param name="paddingLeft">Left padding</param>
        /// <param name="paddingTop">Top padding</param>
        /// <param name="paddingRight">Right padding</param>
        /// <param name="paddingBottom">Bottom padding</param>
        /// <param name="closeWriterOpen">Do you want to close the writer</param>
        /// <param name="ticketHeight">The ticket height (can be set in preferences)</param>
        public PDFTicket27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // GetRectangle receives a "width height" string, so a ticketHeight of "500" gives "140
            // 500"; the margins follow Document's left, right, top, bottom order.
            PDFDocument = new Document(PageSize.GetRectangle("140 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The writer calls itsEvents at the start and end of every page; neither handler adds
            // anything.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes the memory stream; when false,
            // GeneratePDF rewinds the stream for the caller.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generate the PDF 
        /// </summary>
        /// <param name="data">ticket data</param>
        /// <param name="printInteraction">print interations</param>
        /// <returns></returns>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // GenerateReportData takes no sender argument and reads this thread-static field, so
            // it must be set before the document is filled.
            Sender = sender;

            // Open must come before any Add; all content, including anything SetupPrint adds, goes
            // in before Close.
            PDFDocument.Open();

            //Generate the main report body data
            GenerateReportData(data);

            //Check the number of prints to print
            if (!string.IsNullOrEmpty(printInteraction))
            {
                //Print the additional number of ticket
                SetupPrint(printInteraction, pdfWrite);
            }

            // When SetupPrint is called, it runs before this Close, while the writer and document
            // are still open.
            PDFDocument.Close();

            //If we need a stream set the position to the start to read the correct data
            if (!CloseStream)
            {
                // Writing leaves the position at the end, so rewinding to 0 lets a caller read
                // from the start; a closed stream cannot be repositioned.
                DocumentMemoryStream.Position = 0;
            }

            // When CloseStream is true the stream comes back already closed; a closed MemoryStream
            // still supports ToArray.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Generate the main report section e.g. tickets
        /// </summary>
        /// <param name="data">Tickets</param>
        private void GenerateReportData(List<PdfTicket> data)
        {
            // Any exception, such as a null Sender or a bad image, stops the loop at the failing
            // ticket and is passed on to the caller.
            try
            {
                //Loop each ticket
                foreach (PdfTicket header in data)
                {
                    //Translate the image and scale it to fit
                    iTextSharp.text.Image header_logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                    // A single column, centred by default, holding the logo and the company block
                    // as stacked cells.
                    PdfPTable header_table = CreateTable(new float[] { 100 }, 0, 0, "none");
                    header_table.WidthPercentage = 98;
                    header_table.SetWidths(new float[] { 100 });
                    header_table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

			        // Set on DefaultCell before any AddCell, so both the logo cell and the
			        // company-details cell are created with a fixed height of 50.
			        header_table.DefaultCell.FixedHeight = 50;
                    // A missing logo is skipped, leaving the company text as the only cell.
                    if (header_logo != null)
                    {
                        // Scales the logo in proportion to fit a 100 by 50 box: a 400 by 100 logo
                        // shrinks by the smaller ratio, 0.25, to 100 by 25.
                        header_logo.ScaleToFit(100, header_table.DefaultCell.FixedHeight);

                        // Sets the table's total width to the logo's scaled width, which is 100
                        // for the logo in the example above.
                        header_table.SetTotalWidth(new float[] { header_logo.ScaledWidth });
                        header_table.AddCell(header_logo);
                    }

                    // Each company field goes on its own line; a null field concatenates as empty
                    // text and leaves a blank line.
                    header_table.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n", valueFont));
                    PDFDocument.Add(header_table);

                    // Each row is its own table with a 40:60 relative split between label and
                    // value across 98% of the width between the margins.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Date", (header.Date.HasValue ? header.Date.ToString() : ""), 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", header.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", header.TicketNo, 40, 60));
                    // A replacement job shows the skip ticket number, and a haulage job shows the
                    // material ticket only when it differs from the ticket number; other job types
                    // show neither.
                    if (header.Type == Zalronia.Core.OperationJobType.Replacement)
                    {
                        PDFDocument.Add(AddKeyValue("Skip Ticket", header.SkipTicketNo, 40, 60));
                    }
                    else if (header.Type == Zalronia.Core.OperationJobType.Haulage && header.MaterialTicketNo != header.TicketNo)
                    {
                        PDFDocument.Add(AddKeyValue("Material Ticket", header.MaterialTicketNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Account No", header.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account", header.AccountName, 40, 60));

                    // Joins only the non-empty delivery parts, each ending in a newline, so No
                    // "12" and Postcode "X1" give "12\nX1\n"; the row is added even when every
                    // part is empty.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(header.DeliveryAddressNo))
                    {
                        sb.Append(header.DeliveryAddressNo + "\n");
                    }
                    if (!string.IsNullOrEmpty(header.DeliveryAddressName))
                    {
                        sb.Append(header.DeliveryAddressName + "\n");
                    }
                    if (!string.IsNullOrEmpty(header.DeliveryAddressLine1))
                    {
                        sb.Append(header.DeliveryAddressLine1 + "\n");
                    }
                    if (!string.IsNullOrEmpty(header.DeliveryAddressLine2))
                    {
                        sb.Append(header.DeliveryAddressLine2 + "\n");
                    }
                    if (!string.IsNullOrEmpty(header.DeliveryAddressLine3))
                    {
                        sb.Append(header.DeliveryAddressLine3 + "\n");
                    }
                    if (!string.IsNullOrEmpty(header.DeliveryAddressLine4))
                    {
                        sb.Append(header.DeliveryAddressLine4 + "\n");
                    }
                    if (!string.IsNullOrEmpty(header.DeliveryAddressPostcode))
                    {
                        sb.Append(header.DeliveryAddressPostcode + "\n");
                    }
                    PDFDocument.Add(AddKeyValue("Delivery", sb.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("SIC Code", header.SICCode, 40, 60));
                    // Plant jobs leave out the Order Number row; every other job type prints it,
                    // even when the value is empty.
                    if (header.Type != Zalronia.Core.OperationJobType.Plant)
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", header.OrderNo, 40, 60));
                    }
                    // The enlarged style gives a 7-point bold label and an 8-point value, so the
                    // vehicle registration stands out.
                    PDFDocument.Add(AddKeyValueLarger("Vehicle Reg", header.Vehicle, 40, 60, true));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", header.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", header.HaulierRef, 40, 60));

                    // A non-empty item-level customer order number takes the place of the ticket's
                    // own.
                    PDFDocument.Add(AddKeyValue("Cust Order No", (!string.IsNullOrEmpty(header.ItemCustomerOrderNo) ? header.ItemCustomerOrderNo : header.CustomerOrderNo), 40, 60));
                    
                    PDFDocument.Add(AddKeyValue("Area", header.Area, 40, 60));

                    //Add the items to the ticket if there are any otherwise add the root level values
                    if (header.TicketItems.Count == 0)
                    {
                        // With no items, the ticket's own EWC, product, container, weight and
                        // quantity rows print once; otherwise the else branch repeats the same
                        // rows for each item. TicketItems must not be null, since its Count is
                        // read unconditionally.
                        PDFDocument.Add(AddKeyValueLarger("EWC Code", header.EWCCode, 40, 60, true));
                        PDFDocument.Add(AddKeyValueLarger("Product", header.ProductDescription, 40, 60, true));
                        PDFDocument.Add(AddKeyValue("Container", header.Container, 40, 60));

                        if (!string.IsNullOrEmpty(header.GrossWeight))
                        {
                            // Removes ".00" so "1250.00" prints as "1250"; empty weights still get
                            // a row, so Gross, Tare and Net always appear. The five-argument
                            // overload sets both cells in 7-point.
                            PDFDocument.Add(AddKeyValue("Gross", header.GrossWeight.Replace(".00", ""), 40, 60, true));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Gross", "", 40, 60, true));
                        }

                        if (!string.IsNullOrEmpty(header.TareWeight))
                        {
                            PDFDocument.Add(AddKeyValue("Tare", header.TareWeight.Replace(".00", ""), 40, 60, true));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Tare", "", 40, 60, true));
                        }

                        if (!string.IsNullOrEmpty(header.NetWeight))
                            PDFDocument.Add(AddKeyValue("Net", header.NetWeight.Replace(".00", ""), 40, 60, true));
                        else
                            PDFDocument.Add(AddKeyValue("Net", "", 40, 60, true));

                        PDFDocument.Add(AddKeyValueLarger("Quantity", header.Quantity, 40, 60, true));
                        // An empty key/value row acts as a spacer after the quantity.
                        PDFDocument.Add(AddKeyValue("", "", 40, 60));

                    } else { 
                        // Each item gets the same block of rows as the root case, in list order,
                        // and each block ends with its own spacer row.
                        foreach (PdfTicketItem item in header.TicketItems)
                        {
	                        PDFDocument.Add(AddKeyValueLarger("EWC Code", item.EWCCode, 40, 60, true));
                            PDFDocument.Add(AddKeyValueLarger("Product", item.ProductDescription, 40, 60, true));
                            PDFDocument.Add(AddKeyValue("Container", item.Container, 40, 60));

                            if (!string.IsNullOrEmpty(item.GrossWeight))
                            {
                                PDFDocument.Add(AddKeyValue("Gross", item.GrossWeight.Replace(".00", ""), 40, 60, true));
                            }
                            else
                            {
                                PDFDocument.Add(AddKeyValue("Gross", "", 40, 60, true));
                            }

                            if (!string.IsNullOrEmpty(item.TareWeight))
                            {
                                PDFDocument.Add(AddKeyValue("Tare", item.TareWeight.Replace(".00", ""), 40, 60, true));
                            }
                            else
                            {
                                PDFDocument.Add(AddKeyValue("Tare", "", 40, 60, true));
                            }

                            if (!string.IsNullOrEmpty(item.NetWeight))
                                PDFDocument.Add(AddKeyValue("Net", item.NetWeight.Replace(".00", ""), 40, 60, true));
                            else
                                PDFDocument.Add(AddKeyValue("Net", "", 40, 60, true));

                            PDFDocument.Add(AddKeyValueLarger("Quantity", item.Quantity, 40, 60, true));
                            PDFDocument.Add(AddKeyValue("", "", 40, 60));
                        }
                    }


                    // Cash rows come after every item block. Auth No is not part of this block; it
                    // is added below the outlet ticket number under the same PrintCashValues
                    // condition.
                    if (header.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Net", header.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", header.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", header.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", header.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", header.PaymentMethod, 40, 60));
                    }

                    // A whitespace-only batch number counts as absent, so no outlet row is added.
                    if (!String.IsNullOrWhiteSpace(header.BatchTicketNo))
                    {
                        // Removes every run of non-digits, so "B-0042/7" becomes "00427", and
                        // leading zeros are kept because the result stays a string. A number with
                        // no digits at all still prints the row, with an empty value.
                        String digits = System.Text.RegularExpressions.Regex.Replace(header.BatchTicketNo, @"\D+", "");
                        // The value uses the 8-point bold font, the largest value style on the
                        // ticket.
                        PDFDocument.Add(AddKeyValueBold("OUTLET TICKET NO", digits, 40, 60));
                    }
                    

                    // Printed only together with cash values, so an auth number on a ticket
                    // without cash values never shows.
                    if (header.PrintCashValues && !string.IsNullOrEmpty(header.PaymentCreditAuthNo))
                        PDFDocument.Add(AddKeyValue("Auth No", header.PaymentCreditAuthNo, 40, 60));

                    // The Pen row is left out entirely when there is no pen code.
                    if (!string.IsNullOrEmpty(header.PenCode))
                    {
                        PDFDocument.Add(AddKeyValue("Pen", header.PenCode, 40, 60));
                    }


                    //Compliance Statement
                    PDFDocument.Add(AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));


                    //Signatures
                    PdfPTable signature_table = CreateTable(new float[] { 100 }, 4, 0, "none");
                    // One full-width column, in which each signature takes two stacked cells: a
                    // caption and then the image.
                    signature_table.WidthPercentage = 98;
                    signature_table.SetWidths(new float[] { 100 });
                    // AddCell copies DefaultCell's settings at the moment of the call, so
                    // alignment is switched before each cell, giving left-aligned captions and
                    // centred images.
                    signature_table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    if (header.DriverSignature != null)
                    {
                        signature_table.AddCell(new Phrase("Driver's Signature", headerFont));
                        signature_table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signature_table.AddCell(iTextSharp.text.Image.GetInstance(header.DriverSignature, BaseColor.WHITE));
                    }

                    if (header.OperatorSignature != null)
                    {
                        // Reset to left, because the driver branch leaves the default alignment
                        // centred.
                        signature_table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signature_table.AddCell(new Phrase("Operator's Signature", headerFont));
                        signature_table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signature_table.AddCell(iTextSharp.text.Image.GetInstance(header.OperatorSignature, BaseColor.WHITE));
                    }

                    // Added whether or not either signature exists.
                    PDFDocument.Add(signature_table);

                    // Starts a new page after every ticket, so each ticket begins at the top of
                    // its own page.
                    PDFDocument.NewPage();

                }
            }
            catch (Exception ex)
            {
                string exxx = ex.Message;
                // The bare throw rethrows the same exception with its original stack trace.
                throw;
            }

        }

        /// <summary>
        /// Add an table row to the report with a string for key and a string for value
        /// </summary>
        /// <param name="key">Phrase of the key</param>
        /// <param name="value">Value of the key</param>
        /// <param name="keyWidth">Width of the cell</param>
        /// <param name="valueWidth">Width of the value</param>
        /// <returns>Pdf cell with row</returns>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            // Plain row: 6-point bold key and 6-point regular value, in a new one-row table with
            // relative column widths, so 40 and 60 split the row 40% to 60%.
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));
            return table;
        }

        /// <summary>
        /// Same layout as AddKeyValue, but the value uses the 8-point bold font; the outlet ticket
        /// number is its only caller here.
        /// </summary>
        private PdfPTable AddKeyValueBold(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFontBoldEvenLarger));
            return table;
        }

        /// <summary>
        /// Same layout as the four-argument AddKeyValue, with a 7-point bold key and a 7-point
        /// regular value; the weight rows use this overload.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth, bool biggerFont)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFontLarger));
            table.AddCell(new Phrase(value, valueFontLarger));
            return table;
        }

        /// <summary>
        /// Enlarged row: 7-point bold key and 8-point regular value, used for the vehicle, EWC
        /// code, product and quantity rows.
        /// </summary>
        private PdfPTable AddKeyValueLarger(string key, string value, float keyWidth, float valueWidth, bool biggerFont)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFontLarger));
            table.AddCell(new Phrase(value, valueFontEvenLarger));
            return table;
        }

         /// <summary>
        /// Add an table row to the report with a string for key and a string for value
        /// </summary>
        /// <param name="value">Value of the text</param>
        /// <param name="font">Font of the text</param>
        /// <returns>Pdf cell with row</returns>
        private PdfPTable AddSingleText(string value, Font font)
        {
            // One full-width, left-aligned cell in the caller's font; the compliance statement
            // uses it with the 6-point textFont.
            PdfPTable table = CreateTable(new float[] { 100 }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 100 });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            table.AddCell(new Phrase(value, font));
            return table;
        }

        /// <summary>
        /// Registered as the writer's page event in the constructor; its start-page and end-page
        /// handlers add nothing to the page.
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
