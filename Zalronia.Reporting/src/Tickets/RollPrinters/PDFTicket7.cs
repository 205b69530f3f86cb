/*
 * Renders weighbridge tickets as a PDF sized for a roll printer, one page per ticket, into an
 * in-memory stream. The constructor fixes the page size and margins and ties a PdfWriter to that
 * stream. GeneratePDF stores the sender company in a per-thread static, opens the document, writes
 * the tickets through GenerateReportData, optionally attaches a print action, and closes the
 * document. Each ticket is a stack of small tables: a centred header with the logo and sender
 * details, label/value rows from AddKeyValue, free text from AddSingleText, and an optional driver
 * signature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket7 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor. GeneratePDF
        /// passes the same instance to SetupPrint, so it must live as long as the document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Marked ThreadStatic, so each thread sees its own sender. A later GeneratePDF call on the
        /// same thread replaces the value before any ticket reads it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Bold font for the labels in AddKeyValue and for the signature caption.
        /// </summary>
        private iTextSharp.text.Font headerFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Font for values and for the sender block in the header cell.
        /// </summary>
        private iTextSharp.text.Font valueFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font textFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font textFontBold = FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Margins arrive as left, top, right, bottom, but the Document constructor takes left,
        /// right, top, bottom, so the next line passes them in that order. closeWriterOpen becomes
        /// the writer's CloseStream flag.
        /// </summary>
        public PDFTicket7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // GetRectangle receives "140 " plus the height text, so a ticketHeight of "600" gives
            // a page 140 points wide and 600 high. The height must be text that iTextSharp reads
            // as a number.
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.GetRectangle("140 "+ ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance links the writer to the document, so every later Add is written into
            // DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page events go to itsEvents.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When CloseStream is false, closing the document leaves the memory stream open for
            // the caller; when it is true, the stream is closed along with the document.
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Returns the same stream on every call, holding the finished PDF once Close has run.
        /// printInteraction is optional and is skipped when null or empty.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Sender is static per thread and is read by GenerateReportData for the logo and
            // header fields.
            Sender = sender;
            // The document must be open before GenerateReportData adds any element.
            PDFDocument.Open();
            GenerateReportData(data);
            if (!String.IsNullOrEmpty(printInteraction))
            {
                // Runs after all content is written and before Close, while the writer still
                // accepts document-level additions.
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();
            if (this.CloseStream == false)
            {
                // Rewinds only when the stream stayed open, so the caller reads from the first
                // byte; Position cannot be set on a closed MemoryStream.
                this.DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Lays out the tickets in list order and starts a new page after each one; an empty list
        /// adds nothing. Every header row reads Sender, so GeneratePDF must set it first.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (PdfTicket pdfData in data)
                {
                    // The logo is loaded again for each ticket from the sender's roll printer
                    // header image URL.
                    iTextSharp.text.Image printLogo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    PdfPTable headerTable = CreateTable(new float[] { 100F }, 0, 0, "none");
                    // Every table uses 98% of the width between the margins, so their edges line
                    // up down the ticket.
                    headerTable.WidthPercentage = 98;
                    headerTable.SetWidths(new float[] { 100F });
                    // Default cell settings apply to cells added afterwards, so both the logo and
                    // the sender text below it are centred.
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerTable.AddCell(printLogo);
                    // The sender fields are joined one per line in a single cell, with blank lines
                    // around the title.
                    headerTable.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n\nWeighbridge Ticket\n\n", valueFont));
                    PDFDocument.Add(headerTable);
                    // Each AddKeyValue row splits its width 40:60 between label and value.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.PermitNo, 40, 60));
                    // OverrideDate takes priority over Date, and the value is empty when neither
                    // is set. The nullable's ToString uses the current culture's date format.
                    PDFDocument.Add(AddKeyValue("Date", pdfData.OverrideDate.HasValue ? pdfData.OverrideDate.ToString() : pdfData.Date.HasValue ? pdfData.Date.ToString() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", pdfData.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", pdfData.TicketNo, 40, 60));
                    // Skip jobs show the skip ticket number. Generic jobs show a material ticket
                    // only when it differs from TicketNo, so the same number is not printed twice.
                    if (pdfData.Type == OperationJobType.SupplyHaulageSkip)
                    {
                        PDFDocument.Add(AddKeyValue("Skip Ticket", pdfData.SkipTicketNo, 40, 60));
                    }
                    else if (pdfData.Type == OperationJobType.Generic && pdfData.MaterialTicketNo != pdfData.TicketNo)
                    {
                        PDFDocument.Add(AddKeyValue("Material Ticket", pdfData.MaterialTicketNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Account No", pdfData.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account", pdfData.AccountName, 40, 60));

                    //**Delivery Address
                    System.Text.StringBuilder deliveryAddress = new System.Text.StringBuilder();

                    // Only non-empty parts are kept, each ending in a newline, so missing lines
                    // leave no gaps. For example, a name and a postcode alone give
                    // "name\npostcode\n".
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressNo))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressNo + "\n");
                    }
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressName))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressName + "\n");
                    }
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressLine1))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressLine1 + "\n");
                    }
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressLine2))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressLine2 + "\n");
                    }
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressLine3))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressLine3 + "\n");
                    }
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressLine4))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressLine4 + "\n");
                    }
                    if (!String.IsNullOrEmpty(pdfData.DeliveryAddressPostcode))
                    {
                        deliveryAddress.Append(pdfData.DeliveryAddressPostcode + "\n");
                    }
                    // Outbound tickets always add the second external reference as a last line; an
                    // empty reference leaves a blank line.
                    if (pdfData.Direction == "Out")
                    {
                        //Seconday location reference
                        deliveryAddress.Append(pdfData.DeliveryAddressExtRef2 + "\n");
                    }

                    PDFDocument.Add(AddKeyValue("Delivery", deliveryAddress.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("SIC Code", pdfData.SICCode, 40, 60));
                    // Hire skip jobs leave out the order number row.
                    if (pdfData.Type != OperationJobType.HireSkips)
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", pdfData.OrderNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Vehicle Reg", pdfData.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", pdfData.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", pdfData.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", pdfData.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", pdfData.Area, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Code", pdfData.EWCCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Desc", pdfData.EWCDescription, 40, 60));
                    PDFDocument.Add(AddKeyValue("Container", pdfData.Container, 40, 60));
                    PDFDocument.Add(AddKeyValue("Gross", pdfData.GrossWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Tare", pdfData.TareWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Net", pdfData.NetWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Quantity", pdfData.Quantity, 40, 60));
                    // Cash rows print only when PrintCashValues is set and AccountNo equals none
                    // of these values. The comparison is exact and case-sensitive, and a null
                    // AccountNo matches none of them.
                    string[] excludeAccount = { "SOLDERIA", "NATSER", "ADVANCED" };
                    if (pdfData.PrintCashValues && !excludeAccount.Contains(pdfData.AccountNo))
                    {
                        // These Net and Gross rows carry payment amounts, separate from the weight
                        // rows with the same labels above.
                        PDFDocument.Add(AddKeyValue("Net", pdfData.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", pdfData.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", pdfData.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", pdfData.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", pdfData.PaymentMethod, 40, 60));
                        // The card authorisation row appears only when a number is present.
                        if (!string.IsNullOrEmpty(pdfData.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", pdfData.PaymentCreditAuthNo, 40, 60));
                        }
                    }


                    // Notes take two full-width rows: a plain "Notes" caption, then the text
                    // itself.
                    if (!String.IsNullOrEmpty(pdfData.Notes))
                    {
                        PDFDocument.Add(AddSingleText("Notes", textFont));
                        PDFDocument.Add(AddSingleText(pdfData.Notes, textFont));
                    }

                    if (!String.IsNullOrEmpty(pdfData.PenCode))
                    {
                        PDFDocument.Add(AddKeyValue("Pen", pdfData.PenCode, 40, 60));
                    }

                    PDFDocument.Add(AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    //Signature
                    iTextSharp.text.pdf.PdfPTable signPdfTable = CreateTable(new float[] { 100F }, 4, 0, "none");
                    signPdfTable.WidthPercentage = 98;
                    signPdfTable.SetWidths(new float[] { 100F });
                    signPdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // Without a signature the table gets no cells. The caption is added while the
                    // alignment is still left; the alignment then switches to centre, so only the
                    // image is centred.
                    if (pdfData.DriverSignature != null)
                    {
                        signPdfTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        signPdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // White is passed as the colour used when converting the signature image
                        // for the PDF.
                        signPdfTable.AddCell(iTextSharp.text.Image.GetInstance(pdfData.DriverSignature, BaseColor.WHITE));
                    }
                    
                    PDFDocument.Add(signPdfTable);

                    // Ends the page so that each ticket starts on a fresh one.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception err)
            {
                string erro = err.Message;
                // Rethrows the caught exception unchanged, so callers of GeneratePDF see the
                // original error and stack trace.
                throw;
            }
        }

        /// <summary>
        /// Builds a one-row table with a bold label cell and a normal value cell. keyWidth and
        /// valueWidth are relative, so 40 and 60 give the label 40% of the table width.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            iTextSharp.text.pdf.PdfPTable tempTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            tempTable.WidthPercentage = 98;
            tempTable.SetWidths(new float[] { keyWidth, valueWidth });
            tempTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tempTable.AddCell(new Phrase(key, headerFont));
            tempTable.AddCell(new Phrase(value, valueFont));
            return tempTable;
        }

        /// <summary>
        /// Builds a single full-width cell for text that is not a label/value pair, such as the
        /// notes and the declaration. Long text wraps inside the cell.
        /// </summary>
        private PdfPTable AddSingleText(string value, iTextSharp.text.Font font)
        {
            iTextSharp.text.pdf.PdfPTable tempTable = CreateTable(new float[] { 100F }, 2, 0, "none");
            tempTable.WidthPercentage = 98;
            tempTable.SetWidths(new float[] { 100F });
            tempTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tempTable.AddCell(new Phrase(value, font));
            return tempTable;
        }


        /// <summary>
        /// Page event handler registered by the constructor. Both overrides have empty bodies, so
        /// nothing is added when a page starts or ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {

            }

            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {
            }
        }
    }
}
