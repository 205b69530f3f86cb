/*
 * Builds a roll-printer PDF in memory that is 80 points wide, with one block for each ticket. Each
 * block holds the sender's logo and company details, the ticket, account, delivery and weight
 * rows, optional payment and pen rows, a compliance statement and any signatures. The constructor
 * creates the document, the memory stream and the writer together. GeneratePDF then opens the
 * document, has GenerateReportData add every ticket's tables in list order, closes the document
 * and returns the stream. Each label/value row is its own two-column table from AddKeyValue, so
 * rows stack down the page in the order they are added.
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
    /// <summary>
    /// Special email ticket 5, only 1 copy
    /// </summary>
    public class EmailPDFTicket5 : PDFBase
    {
        /// <summary>
        /// The writer created for this ticket's document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// GeneratePDF sets this field, but GenerateReportData has a parameter with the same name
        /// that hides it, so the ticket header reads the argument passed in rather than this field.
        /// </summary>
        private CompanyInformation Sender;

        //Setup Fonts
        private BaseColor textColor = BaseColor.BLACK;
        private Font _font1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font _font1Bold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font _font1BoldRed = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.RED);
        private Font _font1BoldGrey = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.GRAY);
        private Font _font2 = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// headerFont labels every key and both signature captions, valueFont sets every value and
        /// the company block, and textFont sets the compliance statement; all three are 3-point.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 3, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Email PDF ticket 5 constructor
        /// </summary>
        /// <param name="paddingLeft">Left padding</param>
        /// <param name="paddingTop">Top padding</param>
        /// <param name="paddingRight">Right padding</param>
        /// <param name="paddingBottom">Bottom padding</param>
        /// <param name="closeWriterOpen">Do you want to close the stream</param>
        /// <param name="ticketHeight">The ticket height (can be set in prefs)</param>
        public EmailPDFTicket5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // GetRectangle receives a "width height" string, so a ticketHeight of "600" gives "80
            // 600", a page 80 points wide and as tall as the preference. The margins follow
            // Document's left, right, top, bottom order, which is why paddingRight comes before
            // paddingTop.
            PDFDocument = new Document(PageSize.GetRectangle("80 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // Binds the document to the memory stream, so everything added to PDFDocument between
            // Open and Close is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            // When CloseStream is true, closing the document also closes the memory stream; when
            // false, the stream stays open so GeneratePDF can rewind it for the caller.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generate the PDF, doesn't have any print copies, sends it in the format "UNTOUCHED"
        /// </summary>
        /// <param name="data">Ticket data</param>
        /// <returns></returns>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender)
        {
            Sender = sender;

            // Open must come before any Add; all ticket content is added between this call and
            // Close.
            PDFDocument.Open();

            GenerateReportData(data, sender);

            // Close finishes the PDF and flushes it into the memory stream, so the stream holds a
            // complete file only after this line.
            PDFDocument.Close();

            //If we need a stream set the position to the start to read the correct data
            if (!CloseStream)
            {
                // Writing leaves the position at the end, so rewinding to 0 lets a caller read
                // from the start; a closed stream cannot be repositioned, which is why this runs
                // only when it was left open.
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
        private void GenerateReportData(List<PdfTicket> data, CompanyInformation Sender)
        {
            // A failing ticket ends the loop and its exception is passed on to the caller.
            try
            {
                //Loop each ticket
                foreach (PdfTicket header in data)
                {
                    //Translate the image and scale it to fit
                    iTextSharp.text.Image logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                    // A single full-width column, centred by default, so the logo and the company
                    // block become two stacked, centred cells.
                    PdfPTable top_table = CreateTable(new float[] { 100 }, 0, 0, "none");
                    top_table.WidthPercentage = 98;
                    top_table.SetWidths(new float[] { 100 });
                    top_table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    top_table.AddCell(logo);
                    // Each company field goes on its own line; a null field concatenates as empty
                    // text and leaves a blank line in its place.
                    top_table.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n", valueFont));
                    PDFDocument.Add(top_table);

                    // Each row is added as its own table straight after the header, with a 40:60
                    // relative split between label and value across 98% of the width between the
                    // margins.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, 40, 60));
                    // Date.ToString() on the nullable gives the value's culture-formatted text; a
                    // missing date still gets a Date row with an empty value.
                    PDFDocument.Add(AddKeyValue("Date", (header.Date.HasValue ? header.Date.ToString() : ""), 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", header.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", header.TicketNo, 40, 60));
                    // A replacement job shows the skip ticket number, and a haulage job shows the
                    // material ticket only when it differs from the ticket number, so the same
                    // number is not printed twice; other job types show neither.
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

                    // Collects only the non-empty delivery parts, each followed by a newline, so
                    // blank parts leave no empty lines: No "12" and Postcode "X1" give "12\nX1\n".
                    // If every part is empty, the Delivery row is still added with an empty value.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(header.DeliveryAddressNo)) {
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
                    if (header.Type != Zalronia.Core.OperationJobType.Plant) { 
                        PDFDocument.Add(AddKeyValue("Order Number", header.OrderNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Vehicle Reg", header.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", header.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", header.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", header.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", header.Area, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Code", header.EWCCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Desc", header.EWCDescription, 40, 60));
                    PDFDocument.Add(AddKeyValue("Container", header.Container, 40, 60));

                    // Removes ".00" so whole weights print without decimals: "1250.00" becomes
                    // "1250", while "1250.50" stays as it is. A null or empty weight still gets a
                    // row with an empty value, so Gross, Tare and Net are always present.
                    if (!string.IsNullOrEmpty(header.GrossWeight))
                    {
                        PDFDocument.Add(AddKeyValue("Gross", header.GrossWeight.Replace(".00", ""), 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Gross", "", 40, 60));
                    }

                    if (!string.IsNullOrEmpty(header.TareWeight))
                    {
                        PDFDocument.Add(AddKeyValue("Tare", header.TareWeight.Replace(".00", ""), 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Tare", "", 40, 60));
                    }

                    if (!string.IsNullOrEmpty(header.NetWeight))
                        PDFDocument.Add(AddKeyValue("Net", header.NetWeight.Replace(".00", ""), 40, 60));
                    else
                        PDFDocument.Add(AddKeyValue("Net", "", 40, 60));

                    PDFDocument.Add(AddKeyValue("Quantity", header.Quantity, 40, 60));

                    // Payment rows appear only when PrintCashValues is set, and within them Auth
                    // No is added only when an authorisation number exists.
                    if (header.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Net", header.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", header.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", header.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", header.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", header.PaymentMethod, 40, 60));

                        if (!string.IsNullOrEmpty(header.PaymentCreditAuthNo))
                        {
                           PDFDocument.Add(AddKeyValue("Auth No", header.PaymentCreditAuthNo, 40, 60));
                        }
                    }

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
                    // AddCell takes its settings from DefaultCell at the moment of the call, so
                    // the alignment is switched before each cell, giving left-aligned captions and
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

                    // Added whether or not either signature exists. No page break follows, so the
                    // next ticket continues directly below this one.
                    PDFDocument.Add(signature_table);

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
            // Builds a new one-row table on each call, with the key in the 3-point bold font and
            // the value in the 3-point regular font. The widths are relative, so 40 and 60 give
            // the key 40% and the value 60% of the row.
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));
            return table;
        }
    }

}
