/*
 * Builds roll-printer tickets as one PDF in memory with iTextSharp, starting a new page for each
 * ticket in the input list. The constructor must run first: it creates the narrow page-sized
 * document, the memory stream and the writer that binds them. GeneratePDF stores the sender in a
 * per-thread static and opens the document. It then lets GenerateReportData add each ticket's
 * header, key/value rows, optional cash and questionnaire sections, legal notes and signature
 * footer, and finally closes the document and returns the stream. Each ticket's outlet code, and
 * for two codes its unit, decides which block of detail rows is printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// PDFDocument, DocumentMemoryStream and CloseStream are set here but declared on PDFBase.
    /// GeneratePDF closes the document it opened, so one instance produces one PDF.
    /// </summary>
    public class PDFTicket15 : PDFBase
    {
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Per thread, so a ticket built on another thread keeps its own sender; set only by
        /// GeneratePDF.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Unlike Sender this static is not thread-static, so every instance on every thread reads
        /// and writes the same value.
        /// </summary>
        public static int CurrentRecord = 0;
        /// <summary>
        /// Despite the name this is 8-point Times Roman. It is the value font for nearly every
        /// key/value row, and the key font for the weight and VAT number rows.
        /// </summary>
        Font f12 = new Font(Font.TIMES_ROMAN, 8.0f, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Sizes in this group are relative to PDFBase.TableContentFontSize, so changing that base
        /// moves every ticket font with it.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize, BaseColor.BLACK);
        /// <summary>
        /// Two points above the base size and bold; used for most row keys and for all centred
        /// header, notice and legal text.
        /// </summary>
        Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Same size as the bold font but regular weight; used for the signature captions in the
        /// footer.
        /// </summary>
        Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, BaseColor.BLACK);

        /// <summary>
        /// The questionnaire fonts sit one point below the base size so long questions take fewer
        /// lines on the narrow page.
        /// </summary>
        Font TableQuestionnaireDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.NORMAL, BaseColor.BLACK);
        Font TableQuestionnaireDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// The input and yes/no fonts are identical italic fonts, so answers read differently from
        /// the question text.
        /// </summary>
        Font TableQuestionnaireInputDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.ITALIC, BaseColor.BLACK);
        Font TableQuestionnaireYesNoDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.ITALIC, BaseColor.BLACK);


        /// <summary>
        /// Bound to PDFDocument and DocumentMemoryStream by the constructor; GeneratePDF passes it
        /// to SetupPrint.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// iText's Document takes margins as left, right, top, bottom, so the padding arguments are
        /// reordered from this constructor's left, top, right, bottom order.
        /// </summary>
        public PDFTicket15(Int32 paddingLeft, Int32 paddingTop, Int32 paddingRight, Int32 paddingBottom, Boolean closeWriterOpen, string ticketHeight)
        {
            // GetRectangle parses the string as width then height in points, giving a page 190
            // points wide and 567 high.
            PDFDocument = new Document(PageSize.GetRectangle("190 567"), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // After GetInstance, everything added to PDFDocument is written into
            // DocumentMemoryStream, and it must happen before the document is opened.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When true, the writer closes the memory stream as the document closes. When false,
            // the stream stays open and GeneratePDF rewinds it for the caller.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Stores sender in the static Sender before any page is built; every ticket in data uses
        /// that one sender, and a later call on the same thread replaces it.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, String printInteraction)
        {
            // Must be set before GenerateReportData, which reads Sender for the header image,
            // permit numbers and VAT number on every ticket.
            Sender = sender;

            //Open Stream - needs to be before iterator
            PDFDocument.Open();

            //Generate Report Data
            GenerateReportData(data);

            // Print setup runs after all content is added but before Close, while the writer can
            // still change the output. A null or empty value skips it.
            if (!String.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            //Close Stream - needs to be after iterator
            PDFDocument.Close();

            //Developer Can Close Stream Himself
            if (!CloseStream)
            {
                // Rewinding only happens on an open stream. If the writer closed it, setting
                // Position would throw ObjectDisposedException.
                DocumentMemoryStream.Position = 0;
            }

            // When CloseStream is true this stream is already closed. The caller can still use
            // ToArray on a closed MemoryStream, but not read or seek.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Sender must be non-null, and each ticket's TicketItems must be non-null, because both
        /// are dereferenced without checks. An empty list adds no content.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            BaseColor lineColour = BaseColor.BLACK;
            PdfContentByte cb = pdfWrite.DirectContent;
             
            // Every ticket ends with NewPage, so each starts on a fresh page. A ticket longer than
            // one page flows onto further pages by iText's normal page breaking.
            foreach (var item in data)
            {
                // HEADER
                Image gif = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                // A single-column table stacks the logo, the address block and the title, each in
                // its own centred cell.
                PdfPTable headerTable = CreateTable(new Single[] { 100 }, 3, 0, "none");
                headerTable.WidthPercentage = 100;
                headerTable.SetWidths(new Single[] { 100f });
                headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                headerTable.AddCell(gif);
                String outletAddress = "Example Quarry Ltd, Example Sand Pit, Example Road, Exampleton, EX1 1AA" + "\n" + "01000 000000" + "\n" + "enquiries@quarry.example" + "\n" + "Company Registration No. 0000000" + "\n";
                // Permit and waste carrier numbers come from Sender, while the lines above are
                // fixed text for every ticket.
                outletAddress += String.Format("Site Permits {0}\nRegistered Waste Carrier No. {1}", Sender.PermitNo, Sender.WasteCarrierNo);
                headerTable.AddCell(new Phrase(outletAddress, TableDataFontBold));
                // A null code becomes empty and the comparison ignores case, so "REC" and "Lan"
                // both get the WIF title.
                var headerOutletCode = (item.OutletCode ?? "").ToLower();
                if (headerOutletCode == "rec" || headerOutletCode == "lan")
                    headerTable.AddCell(new Phrase("WIF FORM / CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", TableDataFontBold));
                else
                    headerTable.AddCell(new Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", TableDataFontBold));

                PDFDocument.Add(headerTable);

                // A null Date prints an empty value; otherwise the value's own ToString format is
                // used.
                PDFDocument.Add(AddKeyValue("DATE & TIME", item.Date != null ? item.Date.ToString() : "", 40, 60, TableDataFontBold, f12));

                // The comparison is exact and case-sensitive, so "in" or "IN" skips the disposal
                // site row.
                if (item.Direction == "In")
                {
                    // Parts are joined with newlines and empty parts skipped. With no invoice name
                    // but address "A" and postcode "P", the value becomes "\nA\nP", starting with
                    // a blank line.
                    var disposalSite = "";
                    if (!String.IsNullOrEmpty(item.OutletInvoiceName))
                        disposalSite += item.OutletInvoiceName;
                    if (!String.IsNullOrEmpty(item.OutletAddress1))
                        disposalSite = disposalSite + "\n" + item.OutletAddress1;
                    if (!String.IsNullOrEmpty(item.OutletPostcode))
                        disposalSite = disposalSite + "\n" + item.OutletPostcode;
                    PDFDocument.Add(AddKeyValue("DISPOSAL SITE", disposalSite, 40, 60, TableDataFontBold, f12));
                }
                PDFDocument.Add(AddKeyValue("TICKET NUMBER", item.TicketNo, 40, 60, TableDataFontBold, f12));
                PDFDocument.Add(AddKeyValue("CUSTOMER NO", item.AccountNo, 40, 60, TableDataFontBold, f12));
                PDFDocument.Add(AddKeyValue("CUSTOMER NAME", item.AccountName, 40, 60, TableDataFontBold, f12));
                PDFDocument.Add(AddKeyValue("ORDER NO", item.CustomerOrderNo, 40, 60, TableDataFontBold, f12));

                // Each present part is followed by a newline, so a non-empty address always ends
                // with "\n". With every part empty the row value is an empty string.
                var customerAddress = new StringBuilder();
                if (!String.IsNullOrEmpty(item.DeliveryAddressNo))
                    customerAddress.Append(item.DeliveryAddressNo + "\n");
                if (!String.IsNullOrEmpty(item.DeliveryAddressName))
                    customerAddress.Append(item.DeliveryAddressName + "\n");
                if (!String.IsNullOrEmpty(item.DeliveryAddressLine1))
                    customerAddress.Append(item.DeliveryAddressLine1 + "\n");
                if (!String.IsNullOrEmpty(item.DeliveryAddressLine2))
                    customerAddress.Append(item.DeliveryAddressLine2 + "\n");
                if (!String.IsNullOrEmpty(item.DeliveryAddressLine3))
                    customerAddress.Append(item.DeliveryAddressLine3 + "\n");
                if (!String.IsNullOrEmpty(item.DeliveryAddressLine4))
                    customerAddress.Append(item.DeliveryAddressLine4 + "\n");
                if (!String.IsNullOrEmpty(item.DeliveryAddressPostcode))
                    customerAddress.Append(item.DeliveryAddressPostcode + "\n");
                PDFDocument.Add(AddKeyValue("ADDRESS", customerAddress.ToString(), 40, 60, TableDataFontBold, f12));

                // Null-safe lower-casing, equivalent to headerOutletCode, used to choose the
                // detail block below and the extra legal line.
                var outletCode = (string.IsNullOrEmpty(item.OutletCode) ? "" : item.OutletCode.ToLower());
                var unit = (string.IsNullOrEmpty(item.Unit) ? "" : item.Unit.ToLower());
                // Only col or del with unit "bag" takes this block. For example, outlet "DEL" with
                // unit "Tonne" is not lan or rec, so it falls to the final else block instead.
                if ((outletCode == "col" || outletCode == "del") && unit == "bag")
                {
                    // RADIAL
                    PDFDocument.Add(AddKeyValue("RADIAL", item.ZoneDistance, 40, 60, TableDataFontBold, f12));
                    // Capacity prints empty when null, otherwise its ToString value.
                    PDFDocument.Add(AddKeyValue("CAPACITY", (item.ProductCapacity != null ? item.ProductCapacity.ToString() : ""), 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("VEHICLE", item.Vehicle, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("DRIVER", item.Driver, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("HAULIER", item.SupplierName, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("HAULIER", item.SupplierCode, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("SIC CODE", item.SICCode, 40, 60, TableDataFontBold, f12));
                    // A ticket with line items prints one product group per item. With none, it
                    // prints the ticket's own product fields instead.
                    if (item.TicketItems.Count > 0)
                    {
                        foreach (var ticketItem in item.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticketItem.Product, 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("PRODUCT", ticketItem.ProductDescription, 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("QTY", ticketItem.Quantity, 40, 60, TableDataFontBold, f12));
                        }
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("PRODUCT CODE", item.Product, 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("PRODUCT", item.ProductDescription, 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("QTY", item.Quantity, 40, 60, TableDataFontBold, f12));
                    }
                }
                else if (outletCode == "lan" || outletCode == "rec")
                {
                    PDFDocument.Add(AddKeyValue("ORIGIN", item.AreaDescription, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("VEHICLE", item.Vehicle, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("DRIVER", item.Driver, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("SIC CODE", item.SICCode, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("HAULIER", item.SupplierName, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("HAULIER NO", item.SupplierCode, 40, 60, TableDataFontBold, f12));
                    // Only lan tickets show the supplier's waste carrier licence. rec tickets
                    // share the rest of this block.
                    if (outletCode == "lan")
                    {
                        PDFDocument.Add(AddKeyValue("WASTE CARRIER ID", item.Supplierlicense, 40, 60, TableDataFontBold, f12));
                    }

                    if (item.TicketItems.Count > 0)
                    {
                        foreach (var ticketItem in item.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticketItem.Product, 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("PRODUCT", ticketItem.ProductDescription, 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("EWC CODE", ticketItem.EWCCode, 40, 60, TableDataFontBold, f12));
                            if (outletCode == "lan")
                            {
                                PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ticketItem.EWCDescription, 40, 60, TableDataFontBold, f12));
                            }
                            // A non-null value is cast to the TypeOfWaste enum, and ToString
                            // prints the member name, or the bare number if no member has that
                            // value.
                            if (ticketItem.EWCTypeOfWaste != null)
                            {
                                PDFDocument.Add(AddKeyValue("TYPE OF WASTE", ((TypeOfWaste)ticketItem.EWCTypeOfWaste).ToString(), 40, 60, TableDataFontBold, f12));
                            }
                            // A heading row with an empty value, followed by gross, tare and net
                            // rows whose keys use the plain small font.
                            PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("GROSS", ticketItem.GrossWeight, 40, 60, f12, f12));
                            PDFDocument.Add(AddKeyValue("TARE", ticketItem.TareWeight, 40, 60, f12, f12));
                            PDFDocument.Add(AddKeyValue("NET", ticketItem.NetWeight, 40, 60, f12, f12));
                        }
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("PRODUCT CODE", item.Product, 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("PRODUCT", item.ProductDescription, 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("EWC CODE", item.EWCCode, 40, 60, TableDataFontBold, f12));
                        if (outletCode == "lan")
                        {
                            PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", item.EWCDescription, 40, 60, TableDataFontBold, f12));
                        }
                        PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("GROSS", item.GrossWeight, 40, 60, f12, f12));
                        PDFDocument.Add(AddKeyValue("TARE", item.TareWeight, 40, 60, f12, f12));
                        PDFDocument.Add(AddKeyValue("NET", item.NetWeight, 40, 60, f12, f12));
                    }

                    // This centred notice is printed only for lan and rec tickets, after their
                    // product rows.
                    PdfPTable introTextTable = CreateTable(new Single[] { 100 }, 3, 0, "none");
                    introTextTable.WidthPercentage = 98;
                    introTextTable.SetWidths(new Single[] { 100f });
                    introTextTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    introTextTable.AddCell(new Phrase("MATERIALS CONTAINING TARMAC, TOPSOIL, WOOD MUST GO TO INERT RECYCLING AREA", TableDataFontBold));
                    PDFDocument.Add(introTextTable);
                }
                else
                {
                    // Every ticket that is neither col/del with bag nor lan/rec lands here. It
                    // prints the radial block's rows plus EWC and weight rows for each product.
                    PDFDocument.Add(AddKeyValue("RADIAL", item.ZoneDistance, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("CAPACITY", (item.ProductCapacity != null ? item.ProductCapacity.ToString() : ""), 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("VEHICLE", item.Vehicle, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("DRIVER", item.Driver, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("HAULIER", item.SupplierName, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("HAULIER", item.SupplierCode, 40, 60, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("SIC CODE", item.SICCode, 40, 60, TableDataFontBold, f12));
                    if (item.TicketItems.Count > 0)
                    {
                        foreach (var ticketItem in item.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticketItem.Product, 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("PRODUCT", ticketItem.ProductDescription, 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("EWC CODE", ticketItem.EWCCode, 40, 60, TableDataFontBold, f12));
                            if (outletCode == "lan")
                            {
                                PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ticketItem.EWCDescription, 40, 60, TableDataFontBold, f12));
                            }
                            PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 40, 60, TableDataFontBold, f12));
                            PDFDocument.Add(AddKeyValue("GROSS", ticketItem.GrossWeight, 40, 60, f12, f12));
                            PDFDocument.Add(AddKeyValue("TARE", ticketItem.TareWeight, 40, 60, f12, f12));
                            PDFDocument.Add(AddKeyValue("NET", ticketItem.NetWeight, 40, 60, f12, f12));
                        }
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("PRODUCT CODE", item.Product, 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("PRODUCT", item.ProductDescription, 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("EWC CODE", item.EWCCode, 40, 60, TableDataFontBold, f12));
                        if (outletCode == "lan")
                        {
                            PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", item.EWCDescription, 40, 60, TableDataFontBold, f12));
                        }
                        PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 40, 60, TableDataFontBold, f12));
                        PDFDocument.Add(AddKeyValue("GROSS", item.GrossWeight, 40, 60, f12, f12));
                        PDFDocument.Add(AddKeyValue("TARE", item.TareWeight, 40, 60, f12, f12));
                        PDFDocument.Add(AddKeyValue("NET", item.NetWeight, 40, 60, f12, f12));
                    }
                }
                // The cash section follows the detail block when the ticket asks for it, whichever
                // outlet branch ran.
                if (item.PrintCashValues)
                {
                    PDFDocument.Add(AddKeyValue("CASH SALE INVOICE/RECEIPT", "", 70, 30, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("VAT Number " + Sender.VatNo, "", 70, 30, f12, f12));
                    // {0:C2} formats UnitPrice as currency with two decimals using the current
                    // culture's symbol. An empty unit description leaves the key as "RATE PER ".
                    PDFDocument.Add(AddKeyValue("RATE PER " + (String.IsNullOrEmpty(item.UnitOfSaleDesc) ? "" : item.UnitOfSaleDesc.ToUpper()), String.Format("{0:C2}", item.UnitPrice), 50, 50, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("NET", (item.PaymentNett), 50, 50, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("VAT", (item.PaymentVatt), 50, 50, TableDataFontBold, f12));
                    PDFDocument.Add(AddKeyValue("TOTAL", (item.PaymentGross), 50, 50, TableDataFontBold, f12));
                }

                // Tickets with no questionnaire, or with no questions, skip the whole section
                // including its title and trailing spacer.
                if (item.Questionnaire != null && item.Questionnaire.Questions.Count() > 0)
                {
                    // The leading newline puts a blank line between the previous rows and the
                    // questionnaire title.
                    PDFDocument.Add(AddKeyValue("\n" + item.Questionnaire.Title, "", 70, 30, TableQuestionnaireDataFontBold, f12));
                    foreach (var qitem in item.Questionnaire.Questions)
                    {
                        // QuestionPrint wins when present. Otherwise QuestionRaw loses its "<br/>"
                        // tags, and then exact lower-case i and b tags are stripped from either.
                        // For example, "Is it <b>dry</b>?<br/>" becomes "Is it dry?".
                        var question = !String.IsNullOrEmpty(qitem.QuestionPrint) ? qitem.QuestionPrint : qitem.QuestionRaw.Replace("<br/>", "");
                        question = question.Replace("<i>", "");
                        question = question.Replace("</i>", "");
                        question = question.Replace("<b>", "");
                        question = question.Replace("</b>", "");
                         
                        // Input answers take two rows: the question across the full row, then the
                        // answer in italics beneath it. An empty answer prints "no text".
                        if (qitem.AnswerType == QuestionnaireHelper.Question.AnswerTypes.Input)
                        {
                            PDFDocument.Add(AddKeyValue(question, "", 100, 0, TableQuestionnaireDataFont, TableQuestionnaireInputDataFont));
                            PDFDocument.Add(AddKeyValue("", !String.IsNullOrEmpty(qitem.Answer) ? qitem.Answer : "no text", 10, 90, TableQuestionnaireDataFontBold, TableQuestionnaireInputDataFont));
                        }
                        else
                        {
                            var answer = qitem.Answer;
                            // Only the exact strings "0" and "1" are turned into No and Yes. Any
                            // other answer, null included, prints as it is.
                            switch (qitem.Answer)
                            {
                                case "0":
                                    answer = "No";
                                    break;
                                case "1":
                                    answer = "Yes";
                                    break;
                            }
                            PDFDocument.Add(AddKeyValue(question, answer, 80, 20, TableQuestionnaireDataFont, TableQuestionnaireYesNoDataFont));
                        }
                    }
                    // A blank spacer row separates the questionnaire from the legal notes.
                    PDFDocument.Add(AddKeyValue("\n ", "", 70, 30, TableQuestionnaireDataFontBold, f12));
                }

                // The legal notes print on every ticket, one centred cell per sentence, with an
                // extra declaration only for lan.
                PdfPTable legalTextTable = CreateTable(new Single[] { 100 }, 3, 0, "none");
                legalTextTable.WidthPercentage = 98;
                legalTextTable.SetWidths(new Single[] { 100f });
                legalTextTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                legalTextTable.AddCell(new Phrase("NOTE : CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", TableDataFontBold));
                legalTextTable.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", TableDataFontBold));
                legalTextTable.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.quarry.example", TableDataFontBold));
                legalTextTable.AddCell(new Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL", TableDataFontBold));
                legalTextTable.AddCell(new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011", TableDataFontBold));
                if (outletCode == "lan")
                {
                    legalTextTable.AddCell(new Phrase("I/WE CONFIRM THAT TO THE BEST OF OUR KNOWLEDGE THE WASTE BEING DELIVERED TO SITE IS AS DESCRIBED ABOVE AND DOES NOT CONTAIN, AND OR HAS BEEN CONTAMINATED WITH, ANY POLLUTING SUBSTANCES", TableDataFontBold));
                }

                PDFDocument.Add(legalTextTable);

                // FOOTER
                PdfPTable footerTable = CreateTable(new Single[] { 100 }, 4, 0, "none");
                // Each signature adds a caption, an optional name and the image. The footer table
                // is added even when both signatures are null.
                footerTable.WidthPercentage = 98;
                footerTable.SetWidths(new Single[] { 100f });
                footerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                // The caption and name are left-aligned. Alignment then switches to centre for the
                // signature image and stays centred for later cells until reset.
                if (item.DriverSignature != null)
                {
                    footerTable.AddCell(new Phrase("Waste Producer/Carrier Signature", TableDataFontLarger));
                    footerTable.AddCell(new Phrase(item.Driver, TableDataFont));

                    footerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    // This overload takes a System.Drawing image, and iText fills its transparent
                    // pixels with the given white colour.
                    footerTable.AddCell(Image.GetInstance(item.DriverSignature, BaseColor.WHITE));
                }

                if (item.OperatorSignature != null)
                {
                    // Resets alignment to left because the driver block may have left it centred.
                    footerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    footerTable.AddCell(new Phrase("Operator's Signature", TableDataFontLarger));
                    // The operator name row is added only when present, in upper case. Without it
                    // the image follows the caption directly.
                    if (!String.IsNullOrEmpty(item.WeighbridgeOperator))
                    {
                        footerTable.AddCell(new Phrase(item.WeighbridgeOperator.ToUpper(), TableDataFont));
                    }
                    footerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    footerTable.AddCell(Image.GetInstance(item.OperatorSignature, BaseColor.WHITE));
                }
                PDFDocument.Add(footerTable);

                // iText ignores NewPage on a page with no content, so the last ticket does not
                // leave a trailing blank page.
                PDFDocument.NewPage();
            }
        }
        /// <summary>
        /// Static, so changing either flag affects every instance on every thread.
        /// </summary>
        public static Boolean ShowHeader = true;
        public static Boolean ShowFooter = true;

        // handle page events
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes one line of text at an absolute position in PDF coordinates, measured in
            /// points from the bottom-left corner. Text operators are only valid between BeginText
            /// and EndText.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // Helvetica is a standard PDF font, so with embedding off it is referenced by name
                // with CP1252 encoding rather than stored in the file.
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
    }

}
