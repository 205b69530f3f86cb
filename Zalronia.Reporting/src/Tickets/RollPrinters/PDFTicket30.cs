/*
 * Lays out one or more waste-transfer tickets as a narrow roll-printer PDF held in memory, one
 * ticket per page. The constructor sizes the page and binds a PdfWriter to the inherited memory
 * stream. GeneratePDF stores the sender in a thread-static field, opens the document and hands the
 * ticket list to GenerateReportData. GenerateReportData stacks single-row tables built by
 * AddKeyValue and AddSingleText. GeneratePDF then optionally applies print settings, closes the
 * document and rewinds the stream when it is left open. The sender must be set before any ticket
 * is laid out, because the logo, company block and phone line all read it.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket30 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; GeneratePDF passes it to
        /// SetupPrint, so it must outlive the constructor.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Being thread-static, this value is shared by every instance on the same thread and is
        /// replaced on each GeneratePDF call; another thread sees its own, initially null, copy.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        //FONTS ETC
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Bold 7pt for keys, section titles and signature captions.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// valueFont and textFont have identical settings; valueFont is used for field values and
        /// spacer rows, textFont for the company details block.
        /// </summary>
        private Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// The ticket is 160 points wide and as tall as the ticketHeight string; for example "600"
        /// asks GetRectangle for "160 600". The text must be a plain number, or GetRectangle cannot
        /// size the page.
        /// </summary>
        public PDFTicket30(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // Document's margin order is left, right, top, bottom, so paddingRight is passed
            // before paddingTop on purpose.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // The writer must be attached before PDFDocument.Open is called in GeneratePDF, or
            // nothing is written to the memory stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When CloseStream is true, the writer closes the memory stream on Document.Close.
            // When it is false, the stream stays readable for the caller.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Generate a pdf for Ticket30
        /// </summary>
        /// <param name="data">ticket data</param>
        /// <param name="printInteraction">print integration</param>
        /// <returns>return a stream of the pdf doc</returns>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            Sender = sender;
            PDFDocument.Open(); //START DOC
            GenerateReportData(data);

            // A null or empty printInteraction skips print setup entirely.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close(); //END DOC

            // Close leaves the position at the end of the written bytes, so an open stream is
            // rewound to 0 for the caller to read from the start. A closed stream is returned as
            // is.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each ticket's fields are written top to bottom in a fixed order. Blocks are separated by
        /// single-space rows from AddSingleText, and NewPage ends each ticket so the next starts on
        /// a fresh page.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                // An empty list adds no content before the document is closed.
                foreach (PdfTicket ticket in data)
                {
                    //Add the logo
                    Image logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    // The logo table is one full-width column, centred, holding the logo, a blank
                    // row and the two-line title.
                    PdfPTable logotable = CreateTable(new float[] { 100f }, 0f, 0f, "none");

                    logotable.WidthPercentage = 98f;
                    logotable.SetWidths(new float[] { 100f });
                    logotable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    logotable.AddCell(logo);
                    logotable.AddCell(" ");
                    logotable.AddCell(new Phrase("COMBINED CONVEYANCE NOTE\n& WASTE TRANSFER NOTE", headerFont));

                    PDFDocument.Add(logotable);
                    PDFDocument.Add(AddSingleText(" ", valueFont));



                    //------------OUTLET DETAILS------------------//
                    StringBuilder sbOutletInfo = new StringBuilder();
                    if (!string.IsNullOrEmpty(ticket.OutletName))
                    {
                        sbOutletInfo.Append(ticket.OutletName + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.OutletAddress1))
                    {
                        sbOutletInfo.Append(ticket.OutletAddress1 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.OutletAddress2))
                    {
                        sbOutletInfo.Append(ticket.OutletAddress2 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.OutletAddress3))
                    {
                        sbOutletInfo.Append(ticket.OutletAddress3 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.OutletPostcode))
                    {
                        sbOutletInfo.Append(ticket.OutletPostcode + "\n");
                    }

                    // The outlet code sits beside the label, and the assembled address goes in the
                    // row below it.
                    PDFDocument.Add(AddKeyValue("Outlet Details: ", ticket.OutletCode, 50, 50));
                    PDFDocument.Add(AddSingleText(sbOutletInfo.ToString(), valueFont));
                    PDFDocument.Add(AddSingleText(" ", valueFont));
                    //-------------------END---------------------//

                    //OUTLET Waste Code + Issued
                    PDFDocument.Add(AddKeyValue("Waste Code: ", ticket.OutletWasteCode, 50, 50));
                    PDFDocument.Add(AddKeyValue("Issued By: ", ticket.OutletWasteCodeIssuedBy, 50, 50));
                    PDFDocument.Add(AddSingleText(" ", valueFont));

                    //TicketNo
                    PDFDocument.Add(AddKeyValue("Ticket No: ", ticket.TicketNo, 50, 50));
                    PDFDocument.Add(AddSingleText(" ", valueFont));

                    //---------------CUSTOMER ACCOUNT------------------//
                    PDFDocument.Add(AddKeyValue("Customer Account: ", ticket.AccountNo, 50, 50));
                    // The account name gets its own row under the account number.
                    PDFDocument.Add(AddSingleText(ticket.AccountName, valueFont));
                    PDFDocument.Add(AddSingleText(" ", valueFont));
                    //-------------------END---------------------//

                    //-------------------DELIVERY ADDRESS---------------------//
                    StringBuilder sbDeliveryAddress = new StringBuilder();
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                    {
                        sbDeliveryAddress.Append(ticket.DeliveryAddressName + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                    {
                        sbDeliveryAddress.Append(ticket.DeliveryAddressLine1 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                    {
                        sbDeliveryAddress.Append(ticket.DeliveryAddressLine2 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                    {
                        sbDeliveryAddress.Append(ticket.DeliveryAddressLine3 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                    {
                        sbDeliveryAddress.Append(ticket.DeliveryAddressLine4 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                    {
                        sbDeliveryAddress.Append(ticket.DeliveryAddressPostcode);
                    }

                    PDFDocument.Add(AddKeyValue("Tip / Origin Address: ", ticket.DeliveryAddressNo, 50, 50));
                    PDFDocument.Add(AddSingleText(sbDeliveryAddress.ToString(), valueFont));
                    PDFDocument.Add(AddSingleText(" ", valueFont));
                    //-------------------END---------------------//


                    //-------------------SIC CODE---------------------//
                    PDFDocument.Add(AddKeyValue("SIC Code: ", ticket.SICCode, 50, 50));
                    // The description row is omitted when it is null or empty, while the code row
                    // is always written.
                    if (!string.IsNullOrEmpty(ticket.SICDescription))
                    {
                        PDFDocument.Add(AddSingleText(ticket.SICDescription, valueFont));
                    }
                    PDFDocument.Add(AddSingleText(" ", valueFont));
                    //-------------------END---------------------//


                    //-------------------VEH/DRIVER/HAULIER---------------------//
                    PDFDocument.Add(AddKeyValue("Vehicle Reg: ", ticket.Vehicle, 50, 50));
                    PDFDocument.Add(AddKeyValue("Driver: ", ticket.Driver, 50, 50));

                    // The haulier name and address are assembled like the outlet block, skipping
                    // empty parts.
                    StringBuilder sbHaulier = new StringBuilder();
                    if (!string.IsNullOrEmpty(ticket.Haulier))
                    {
                        sbHaulier.Append(ticket.Haulier + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.HaulierAddress1))
                    {
                        sbHaulier.Append(ticket.HaulierAddress1 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.HaulierAddress2))
                    {
                        sbHaulier.Append(ticket.HaulierAddress2 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.HaulierAddress3))
                    {
                        sbHaulier.Append(ticket.HaulierAddress3 + "\n");
                    }

                    if (!string.IsNullOrEmpty(ticket.HaulierPostcode))
                    {
                        sbHaulier.Append(ticket.HaulierPostcode + "\n");
                    }

                    PDFDocument.Add(AddKeyValue("Haulier: ", ticket.HaulierCode, 50, 50));
                    PDFDocument.Add(AddSingleText(sbHaulier.ToString(), valueFont));
                    PDFDocument.Add(AddSingleText(" ", valueFont));
                    //-------------------END---------------------//

                    PDFDocument.Add(AddKeyValue("Waste Carrier ID: ", ticket.WasteCarrierLicense, 50, 50));
                    PDFDocument.Add(AddKeyValue("Incoming Ref No: ", ticket.HaulierRef, 50, 50));
                    PDFDocument.Add(AddKeyValue("Site Name: ", ticket.TippingSite, 50, 50));
                    // A null Date prints an empty value instead of failing.
                    PDFDocument.Add(AddKeyValue("Date: ", ticket.Date.HasValue ? ticket.Date.Value.ToShortDateString() : "", 50, 50));
                    // Time strings are parsed with the current culture and shown as a short time;
                    // for example "14:30:00" shows as "14:30" under a 24-hour culture. Text that
                    // cannot be parsed throws, and the exception propagates out of the loop.
                    PDFDocument.Add(AddKeyValue("Time on Site: ", !string.IsNullOrEmpty(ticket.TimeOnSite) ? Convert.ToDateTime(ticket.TimeOnSite).ToShortTimeString() : "", 50, 50));
                    PDFDocument.Add(AddKeyValue("Time off Site: ", !string.IsNullOrEmpty(ticket.TimeOffSite) ? Convert.ToDateTime(ticket.TimeOffSite).ToShortTimeString() : "", 50, 50));
                    PDFDocument.Add(AddKeyValue("Customer Order Ref: ", ticket.CustomerOrderNo, 50, 50));

                    PDFDocument.Add(AddSingleText(" ", valueFont));

                    //-------------------PRODUCTS---------------------//
                    if (ticket.TicketItems != null && ticket.TicketItems.Count > 0)
                    {
                        foreach (PdfTicketItem s in ticket.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("Product: ", s.Product, 50, 50));
                            PDFDocument.Add(AddSingleText(s.ProductDescription, valueFont));
                            PDFDocument.Add(AddSingleText(" ", valueFont));

                            PDFDocument.Add(AddKeyValue("EWC: ", s.EWCCode, 50, 50));
                            PDFDocument.Add(AddSingleText(" ", valueFont));

                            PDFDocument.Add(AddKeyValue("Unit Of Sale: ", s.UnitOfSaleDesc, 50, 50));
                            PDFDocument.Add(AddKeyValue("Qty: ", s.Quantity, 50, 50));

                            PDFDocument.Add(AddSingleText(" ", valueFont));
                        }
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Product: ", ticket.Product, 50, 50));
                        PDFDocument.Add(AddSingleText(ticket.ProductDescription, valueFont));
                        PDFDocument.Add(AddSingleText(" ", valueFont));

                        PDFDocument.Add(AddKeyValue("EWC: ", ticket.EWCCode, 50, 50));
                        PDFDocument.Add(AddSingleText(" ", valueFont));

                        PDFDocument.Add(AddKeyValue("Unit Of Sale: ", ticket.UnitOfSaleDesc, 50, 50));
                        PDFDocument.Add(AddKeyValue("Qty: ", ticket.Quantity, 50, 50));

                        PDFDocument.Add(AddSingleText(" ", valueFont));
                    }
                    //-------------------END---------------------//


                    //-------------------Signature ---------------------//
                    PdfPTable sigTable = CreateTable(new float[] { 100f }, 4, 0f, "none");
                    sigTable.WidthPercentage = 98f;
                    sigTable.SetWidths(new float[] { 100f });

                    //Set first settings
                    sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    if (ticket.DriverSignature != null)
                    {
                        sigTable.AddCell(new Phrase("Customer Signature", headerFont));//title
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // DriverSignature is rendered under the caption "Customer Signature".
                        sigTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));//data
                    }

                    if (ticket.OperatorSignature != null)
                    {
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        sigTable.AddCell(new Phrase("Site Representative", headerFont));//title
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        sigTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));//data
                    }
                    
                    PDFDocument.Add(sigTable);
                    //-------------------END---------------------//


                    //-------------------COMPANY DETAILS===========================//
                    PDFDocument.Add(AddSingleText("Company Details:", headerFont));
                    // Sender parts are joined into three lines: name and first address line, then
                    // the next two address lines, then the postcode. Empty parts still leave their
                    // spaces and comma.
                    PDFDocument.Add(AddSingleText(string.Format("{0} {1}\n {2}, {3}\n{4}",
                                  Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode), textFont));

                    // The 20/80 relative widths give the phone label a fifth of the row, unlike
                    // the 50/50 split used elsewhere.
                    PDFDocument.Add(AddKeyValue("Tel: ", Sender.Phone, 20, 80));
                    //-------------------END---------------------//
                    PDFDocument.Add(AddSingleText(" ", textFont));

                    //---------------Waste Disclaimer-----------------------//
                    PdfPTable DisclaimerTable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    DisclaimerTable.WidthPercentage = 98f;
                    DisclaimerTable.SetWidths(new float[] { 100f });
                    DisclaimerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    var disclaimerText = "The waste hierachy has been considered deciding the most appropriate waste management option.";
                    // The activity code is trimmed before comparison, so " Q " matches "Q". A null
                    // or empty code becomes "" and only the outlet code can switch the text.
                    string activity = !string.IsNullOrEmpty(ticket.ProductActivityCode) ? ticket.ProductActivityCode.Trim() : "";
                    
                    // Either condition on its own selects the aggregate wording in place of the
                    // default waste-hierarchy sentence.
                    if (activity == "Q" || ticket.OutletCode == "JRLSILVPO")
                    {
                        disclaimerText = "Aggregate is produced to the Example Quarry quality scheme meeting the WRAP Protocol for the production of aggregates from inert waste.";
                    }
                    DisclaimerTable.AddCell(new Phrase(disclaimerText, valueFont));

                    PDFDocument.Add(DisclaimerTable);
                    //---------------END-----------------------//


                    //---------------PAGE BREAK-----------------------//
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var hop = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// This builds a two-column row with a bold key and a normal value. keyWidth and valueWidth
        /// are relative, so 50/50 gives equal halves. The row spans 98% of the width between the
        /// margins.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable t = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0f, "none");
            t.WidthPercentage = 98f;
            t.SetWidths(new float[] { keyWidth, valueWidth });

            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase(key, headerFont));
            t.AddCell(new Phrase(value, valueFont));
            return t;

        }
        /// <summary>
        /// This builds a one-column, left-aligned row in the given font. Callers pass " " to make a
        /// blank spacer row and multi-line text for address blocks.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable t = CreateTable(new float[] { 100f }, 2, 0f, "none");
            t.WidthPercentage = 98f;
            t.SetWidths(new float[] { 100f });

            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase(value, font));
            return t;

        }


        #region is a sub class

        /// <summary>
        /// events to interact with overall doc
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
        #endregion
    }
}
