/*
 * Renders a list of tickets into a roll-printer PDF held in memory, one page per ticket. The
 * constructor sizes a page 160 points wide with a height the caller gives, and binds a PdfWriter
 * to a new MemoryStream. GeneratePDF stores the sender company in the thread-static Sender and
 * opens the document. GenerateReportData then adds each ticket as a stack of small tables built by
 * AddKeyValue and AddSingleText. GeneratePDF may apply print settings, then closes the document
 * and returns the stream; because it both opens and closes the document, one instance yields one
 * PDF.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket1 : PDFBase
    {
        /// <summary>
        /// The writer belongs to this instance's document. Sender is static per thread, so a
        /// call on another thread does not replace it.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// GenerateReportData reads company details only from this field, so GeneratePDF assigns it
        /// before building. If it is null, the first ticket throws when its logo URL is read.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        
        /// <summary>
        /// Seven-point Helvetica is used throughout: headerFont (bold) for keys and signature
        /// labels, valueFont for values and sender lines, and textFont for the declaration.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        public PDFTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // Document takes its margins as left, right, top, bottom, so this constructor's left,
            // top, right, bottom arguments are reordered. ticketHeight completes a "width height"
            // string in points, so it must be a plain number such as "600".
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes DocumentMemoryStream, which limits what
            // GeneratePDF can do with the stream afterwards.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Order matters here. Sender is set first because the report reads it, print setup
            // runs after every page is added, and Close comes last because it finishes writing the
            // PDF into the stream.
            Sender = sender;
            PDFDocument.Open();
            GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the stream is rewound only when
            // the writer left it open. Otherwise the caller gets a closed stream whose bytes
            // ToArray can still return.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each ticket yields one page: the logo and sender block, key/value rows, optional cash
        /// rows, the declaration and the signatures, then NewPage. An empty list adds nothing.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            // A failing ticket stops the rest and its exception is passed on to the caller.
            try
            {
                foreach (var item in data)
                {
                    
                    #region Header
                    // The logo is loaded again for every ticket from the sender's header image
                    // URL.
                    iTextSharp.text.Image logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    PdfPTable headerTable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    headerTable.WidthPercentage = 98;
                    headerTable.SetWidths(new float[] { 100f });
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerTable.AddCell(logo);
                    headerTable.AddCell(new Phrase(
                        Sender.Name + "\n" +
                        Sender.Address1 + "\n" +
                        Sender.Address2 + "\n" +
                        Sender.Address3 + "\n" +
                        Sender.Postcode + "\n" +
                        Sender.Phone + "\n", valueFont));
                    PDFDocument.Add(headerTable);
                    // Every AddKeyValue call here passes 40 and 60, so keys and values line up in
                    // the same columns on every row.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, 40, 60));
                    // A missing date prints an empty value; otherwise the nullable's ToString uses
                    // the current culture's date and time format.
                    PDFDocument.Add(AddKeyValue("Date", item.Date.HasValue ? item.Date.ToString() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", item.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", item.TicketNo, 40, 60));
                    // At most one extra ticket row appears. OutWaste shows the skip ticket number,
                    // InWaste shows the material ticket only when it differs from the ticket
                    // number, and other types show neither.
                    if (item.Type == OperationJobType.OutWaste)
                    {
                        //skip ticket
                        PDFDocument.Add(AddKeyValue("Skip Ticket", item.SkipTicketNo, 40, 60));
                    }
                    else if (item.Type == OperationJobType.InWaste && item.MaterialTicketNo != item.TicketNo)
                    {
                        PDFDocument.Add(AddKeyValue("Material Ticket", item.MaterialTicketNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Account No", item.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account", item.AccountName, 40, 60));
                    // Only non-empty address parts are added, each ending in a newline, so missing
                    // parts leave no blank lines. For example, if only "Unit 4" and "North Road"
                    // are set, the result is "Unit 4\nNorth Road\n". If every part is empty, the
                    // Delivery row still prints with an empty value.
                    StringBuilder deliveryAddress = new StringBuilder();
                    if (!string.IsNullOrEmpty(item.DeliveryAddressNo))
                    {
                        deliveryAddress.Append(item.DeliveryAddressNo + "\n");
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressName))
                    {
                        deliveryAddress.Append(item.DeliveryAddressName + "\n");
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
                    {
                        deliveryAddress.Append(item.DeliveryAddressLine1 + "\n");
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2))
                    {
                        deliveryAddress.Append(item.DeliveryAddressLine2 + "\n");
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3))
                    {
                        deliveryAddress.Append(item.DeliveryAddressLine3 + "\n");
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4))
                    {
                        deliveryAddress.Append(item.DeliveryAddressLine4 + "\n");
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode))
                    {
                        deliveryAddress.Append(item.DeliveryAddressPostcode + "\n");
                    }
                    PDFDocument.Add(AddKeyValue("Delivery", deliveryAddress.ToString(), 40, 60));
                    PDFDocument.Add(AddKeyValue("SIC Code", item.SICCode, 40, 60));
                    // InMaterial tickets leave out the Order Number row.
                    if (!(item.Type == OperationJobType.InMaterial))
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", item.OrderNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Vehicle Reg", item.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", item.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Reference", item.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", item.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", item.Area, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Code", item.EWCCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Desc", item.EWCDescription, 40, 60));
                    PDFDocument.Add(AddKeyValue("Container", item.Container, 40, 60));

                    // Weights lose ".00", so "1250.00" prints as "1250". An empty weight still
                    // prints its row, so Gross, Tare and Net always appear.
                    if (!string.IsNullOrEmpty(item.GrossWeight))
                    {
                        PDFDocument.Add(AddKeyValue("Gross", item.GrossWeight.Replace(".00", ""), 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Gross", "", 40, 60));
                    }
                    if (!string.IsNullOrEmpty(item.TareWeight))
                    {
                        PDFDocument.Add(AddKeyValue("Tare", item.TareWeight.Replace(".00", ""), 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Tare", "", 40, 60));
                    }
                    if (!string.IsNullOrEmpty(item.NetWeight))
                    {
                        PDFDocument.Add(AddKeyValue("Net", item.NetWeight.Replace(".00", ""), 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Net", "", 40, 60));
                    }


                #endregion Header

                #region Footer
                    PDFDocument.Add(AddKeyValue("Quantity", item.Quantity, 40, 60));
                    // These money rows reuse the labels Net and Gross, which already appear above
                    // for weights.
                    if (item.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Net", item.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", item.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", item.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", item.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", item.PaymentMethod, 40, 60));
                        if (!string.IsNullOrEmpty(item.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", item.PaymentCreditAuthNo, 40, 60));
                        }
                    }
                    if (!string.IsNullOrEmpty(item.PenCode))
                    {
                        PDFDocument.Add(AddKeyValue("Pen", item.PenCode, 40, 60));
                    }
                    PDFDocument.Add(AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));
                    // DefaultCell alignment applies only to cells added after it is set, so each
                    // label goes in left-aligned and each signature image centred.
                    PdfPTable driverSignature = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    driverSignature.WidthPercentage = 98;
                    driverSignature.SetWidths(new float[] { 100f });
                    driverSignature.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    if (item.DriverSignature != null)
                    {
                        driverSignature.AddCell(new Phrase("Driver's Signature", headerFont));
                        driverSignature.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        driverSignature.AddCell(iTextSharp.text.Image.GetInstance(item.DriverSignature, ImageFormat.Png));
                    }
                    if (item.OperatorSignature != null)
                    {
                        // This reset is needed because the driver block left the alignment
                        // centred; without it the operator label would be centred too.
                        driverSignature.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        driverSignature.AddCell(new Phrase("Operator's Signature", headerFont));
                        driverSignature.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        driverSignature.AddCell(iTextSharp.text.Image.GetInstance(item.OperatorSignature, ImageFormat.Png));
                    }
                    PDFDocument.Add(driverSignature);

                    PDFDocument.NewPage();
                    #endregion Footer
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                throw;
            }
        }

        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            // Column widths are relative: 40 and 60 give 40% and 60% of a table that spans 98% of
            // the page width.
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2f, 0f, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));
            return table;
        }

        /// <summary>
        /// A single full-width cell, so long text such as the declaration wraps within the page.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable table = CreateTable(new float[] { 100f }, 2f, 0f, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 100f });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(value, font));
            return table;
        }

        /// <summary>
        /// Both page-event hooks are empty, so nothing extra is drawn when a page starts or ends.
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
