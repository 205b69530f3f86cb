/*
 * Builds an A4 PDF of weighbridge and delivery tickets in memory, one ticket per page. The
 * constructor creates the document, its memory stream and a writer with a page-event handler.
 * GeneratePDF then stores the sender for the current thread, opens the document and runs
 * GenerateReportData, which appends each ticket's tables in order. It then applies print settings
 * when asked, closes the document and returns the stream. The per-ticket layout depends on the
 * lowercased OutletCode and Unit, on optional cash values, on the questionnaire and on the
 * signatures present. PDFDocument, DocumentMemoryStream and CloseStream are inherited from PDFBase
 * and shared by these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using static FenbeNia.RollPrinterHelper;
using FenbeNia;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Relies on PDFBase for PDFDocument, DocumentMemoryStream, CloseStream and the helpers
    /// CreateTable, AddKeyValue and SetupPrint used below.
    /// </summary>
    public class PDFTicket15_A4 : PDFBase
    {
        /// <summary>
        /// Sender is static and held per thread, so instances on one thread share it. GeneratePDF
        /// assigns it before GenerateReportData reads it, and documents built at once on different
        /// threads each keep their own sender.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Unlike Sender, these three are ordinary statics, so every instance on every thread sees
        /// the same value, and a change made while one document is built shows in all others.
        /// </summary>
        public static Int32 CurrentRecord = 0;
        public static Boolean ShowHeader = true;
        public static Boolean ShowFooter = true;

        /// <summary>
        /// Bound to PDFDocument and DocumentMemoryStream by the constructor. GenerateReportData
        /// reads its DirectContent, and GeneratePDF passes it to SetupPrint.
        /// </summary>
        public PdfWriter pdfWrite;
        
        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        
        /// <summary>
        /// These fonts scale from TableContentFontSize. The bold and larger variants are two points
        /// bigger, so a base size of 8 gives 8pt data text and 10pt bold or larger text.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 2, BaseColor.BLACK);
        
        /// <summary>
        /// Questionnaire fonts are one point below the base size (7pt for a base of 8). The input
        /// and yes/no fonts are italic, and the normal and bold ones carry question text and
        /// titles.
        /// </summary>
        Font TableQuestionnaireDataFont = FontFactory.GetFont(FontFactory.HELVETICA, (TableContentFontSize-1), Font.NORMAL, BaseColor.BLACK);
        Font TableQuestionnaireDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, (TableContentFontSize - 1), Font.BOLD, BaseColor.BLACK);
        Font TableQuestionnaireInputDataFont = FontFactory.GetFont(FontFactory.HELVETICA, (TableContentFontSize - 1), Font.ITALIC, BaseColor.BLACK);
        Font TableQuestionnaireYesNoDataFont = FontFactory.GetFont(FontFactory.HELVETICA, (TableContentFontSize - 1), Font.ITALIC, BaseColor.BLACK);

        public PDFTicket15_A4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // iText's Document constructor takes margins as left, right, top, bottom, so the
            // parameters, which arrive as left, top, right, bottom, are passed in a different
            // order here.
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to the document, so every element later added to
            // PDFDocument is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler is attached before the document is opened, so its hooks run from the
            // first page onward.
            pdfWrite.PageEvent = new itsEvents();

            // When true, closing the document also closes the memory stream. When false, the
            // stream stays open for the caller to read.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;

        }

        /// <summary>
        /// Returns the same stream the constructor created, after running the build in a fixed
        /// order: assign the sender, open, write all tickets, apply optional print settings, close.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Set before the ticket loop because GenerateReportData reads Sender for every
            // ticket's logo URL, permit, carrier and VAT numbers. A null sender fails at the first
            // ticket's logo lookup.
            Sender = sender;
            PDFDocument.Open();

            //call and loop through ticket generation
            GenerateReportData(data);
            if (!String.IsNullOrEmpty(printInteraction))
            {
                // SetupPrint runs after all tickets are added but before Close, while the writer
                // can still take document-level settings. It is skipped when printInteraction is
                // null or empty.
                SetupPrint(printInteraction, pdfWrite);
            }
            // Close finishes the PDF in the stream, and no content can be added after it.
            PDFDocument.Close();

            // Position is reset only while the stream is open, because setting it on a closed
            // MemoryStream throws. Rewinding lets the caller read from the first byte. A closed
            // MemoryStream still supports ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each list entry becomes one ticket, in list order, and each ticket ends with a page
        /// break. Every AddKeyValue call passes a label, a value, two widths that sum to 100
        /// (mostly 40 and 60), a label font and a value font.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            // Same face and size as TableDataFont. It is used for ordinary labels and the fixed
            // notices.
            var font = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, BaseColor.BLACK);

            var bc = BaseColor.BLACK;

            var cb = pdfWrite.DirectContent;

            // An empty list adds no content.
            foreach (var ticket in data)
            {
                // The logo is fetched again for each ticket from the sender's header image URL.
                iTextSharp.text.Image logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                
                //create table for logo on left and text on right
                iTextSharp.text.pdf.PdfPTable tableLogoText = CreateTable(new float[] { 33, 33, 33 }, 1, 0, "none");
                tableLogoText.WidthPercentage = 100f;
                tableLogoText.SetWidths(new float[] { 33, 33, 33 });
                tableLogoText.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // A single-column table that stacks the logo, the company text and the document
                // title as centred rows.
                iTextSharp.text.pdf.PdfPTable CompanyInformationTable = CreateTable(new float[] { 100 }, 3, 0, "none");
                CompanyInformationTable.WidthPercentage = 100f;
                CompanyInformationTable.SetWidths(new float[] { 100 });
                CompanyInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                CompanyInformationTable.AddCell(logo);

                // This company block is fixed text. Only the permit and carrier numbers appended
                // next come from Sender.
                string companyInformation = "Sample Quarries Ltd, Example Pit, Example Road, Sampletown, Sampleshire, AB1 2CD\n01000 000000\nenquiries@quarry.example\nCompany Registration No. 0000000\n";
                companyInformation += string.Format("Site Permits {0}\nRegistered Waste Carrier No. {1}", Sender.PermitNo, Sender.WasteCarrierNo);

                CompanyInformationTable.AddCell(new Phrase(companyInformation, font));
                // OutletCode is lowercased before comparing, so "REC", "Rec" and "rec" all get the
                // longer title. A null or empty code gets the shorter one.
                if (!string.IsNullOrEmpty(ticket.OutletCode) && (ticket.OutletCode.ToLower() == "rec" || ticket.OutletCode.ToLower() == "lan"))
                    CompanyInformationTable.AddCell(new Phrase("WIF FORM / CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", font));
                else
                    CompanyInformationTable.AddCell(new Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", font));
                

                PDFDocument.Add(CompanyInformationTable);

                //key value pairs for each ticket
                PDFDocument.Add(AddKeyValue("DATE & TIME", ticket.Date.HasValue ? ticket.Date.ToString() : "",40,60,font,TableDataFontBold));
                // This is an exact, case-sensitive match, unlike the OutletCode checks, so "in" or
                // "IN" skip the disposal-site row.
                if (ticket.Direction == "In") {
                    // Each part after the name is prefixed with a newline. A name "North Tip" with
                    // postcode "X1" and no address line gives "North Tip\nX1".
                    var disposalSite = "";
                    if (!string.IsNullOrEmpty(ticket.OutletInvoiceName))
                        disposalSite += ticket.OutletInvoiceName;
                    if (!string.IsNullOrEmpty(ticket.OutletAddress1))
                        disposalSite += "\n" + ticket.OutletAddress1;
                if (!string.IsNullOrEmpty(ticket.OutletPostcode))
                        disposalSite += "\n" + ticket.OutletPostcode;
                    
                    PDFDocument.Add(AddKeyValue("DISPOSAL SITE", disposalSite, 40, 60, font, TableDataFontBold));  
                }
                PDFDocument.Add(AddKeyValue("TICKET NUMBER", ticket.TicketNo, 40, 60, font, TableDataFontBold));
                PDFDocument.Add(AddKeyValue("CUSTOMER NO", ticket.AccountNo, 40, 60, font, TableDataFontBold));
                PDFDocument.Add(AddKeyValue("CUSTOMER NAME", ticket.AccountName, 40, 60, font, TableDataFontBold));
                PDFDocument.Add(AddKeyValue("ORDER NO", ticket.CustomerOrderNo, 40, 60, font, TableDataFontBold));


                // Each non-empty part is followed by a newline, so the value ends with one. When
                // every part is empty, the ADDRESS row still appears with an empty value.
                StringBuilder sbDeliveryAddress = new StringBuilder();
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressNo)) sbDeliveryAddress.Append(ticket.DeliveryAddressNo + "\n");
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressName)) sbDeliveryAddress.Append(ticket.DeliveryAddressName + "\n");
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1)) sbDeliveryAddress.Append(ticket.DeliveryAddressLine1 + "\n");
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2)) sbDeliveryAddress.Append(ticket.DeliveryAddressLine2 + "\n");
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3)) sbDeliveryAddress.Append(ticket.DeliveryAddressLine3 + "\n");
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4)) sbDeliveryAddress.Append(ticket.DeliveryAddressLine4 + "\n");
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) sbDeliveryAddress.Append(ticket.DeliveryAddressPostcode + "\n");

                PDFDocument.Add(AddKeyValue("ADDRESS", sbDeliveryAddress.ToString(), 40, 60, font, TableDataFontBold));

                

                // direction holds the lowercased OutletCode and unit the lowercased Unit, each
                // empty when null or empty. Together they pick the product section and the extra
                // footer line.
                var direction = string.IsNullOrEmpty(ticket.OutletCode) ? "" : ticket.OutletCode.ToLower();
                var unit = string.IsNullOrEmpty(ticket.Unit) ? "" : ticket.Unit.ToLower();

                // Bag collections and deliveries get a short layout with quantities but no EWC
                // codes or weights. "DEL" with "Bag" lands here, and "DEL" with "Tonne" falls to
                // the switch's default. "REC" with "Bag" goes to the rec case, because only col
                // and del qualify here.
                if ((direction == "col" || direction == "del") && unit == "bag")
                {
                    PDFDocument.Add(AddKeyValue("RADIAL", ticket.ZoneDistance, 40, 60, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("CAPACITY", ticket.ProductCapacity.HasValue ? ticket.ProductCapacity.ToString() : "", 40, 60, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("VEHICLE", ticket.Vehicle, 40, 60, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("DRIVER", ticket.Driver, 40, 60, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierName, 40, 60, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierCode, 40, 60, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("SIC CODE", ticket.SICCode, 40, 60, font, TableDataFontBold));

                    // Count is read directly, so TicketItems must not be null. With items, each
                    // item gets its own code, product and quantity rows; with none, the ticket's
                    // own fields are printed once.
                    if (ticket.TicketItems.Count > 0)
                    {
                        foreach (var ti in ticket.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("PRODUCT CODE", ti.Product, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("PRODUCT", ti.ProductDescription, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("QTY", ti.Quantity, 40, 60, font, TableDataFontBold));
                        }
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticket.Product, 40, 60, font, TableDataFontBold));
                        PDFDocument.Add(AddKeyValue("PRODUCT", ticket.ProductDescription, 40, 60, font, TableDataFontBold));
                        PDFDocument.Add(AddKeyValue("QTY", ticket.Quantity, 40, 60, font, TableDataFontBold));
                    }
                }
                else
                {
                  
                    // rec and lan share one case that adds origin, haulier, EWC codes, weights and
                    // the recycling notice. Every other code, including empty and col or del
                    // without bag, uses default.
                    switch (direction)
                    {
                        case "rec":
                        case "lan":
                            PDFDocument.Add(AddKeyValue("ORIGIN", ticket.AreaDescription, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("VEHICLE", ticket.Vehicle, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("DRIVER", ticket.Driver, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("SIC CODE", ticket.SICCode, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierName, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("HAULIER NO", ticket.SupplierCode, 40, 60, font, TableDataFontBold));

                            // Only lan tickets add the waste carrier ID, taken from
                            // Supplierlicense.
                            if (direction == "lan")
                            {
                                PDFDocument.Add(AddKeyValue("WASTE CARRIER ID", ticket.Supplierlicense, 40, 60, font, TableDataFontBold));
                            }

                            if (ticket.TicketItems.Count > 0)
                            {
                                foreach (var ti in ticket.TicketItems)
                                {
                                    PDFDocument.Add(AddKeyValue("PRODUCT CODE", ti.Product, 40, 60, font, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("PRODUCT", ti.ProductDescription, 40, 60, font, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("EWC CODE", ti.EWCCode, 40, 60, font, TableDataFontBold));
                                    if (direction == "lan")
                                    {
                                        PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ti.EWCDescription, 40, 60, font, TableDataFontBold));
                                    }
                                    // The stored number is cast to TypeOfWaste. Enum ToString
                                    // gives the member name, or the digits when no member has that
                                    // value (99 prints as "99"). Only the per-item path prints
                                    // this row.
                                    if (ti.EWCTypeOfWaste.HasValue)
                                    {
                                        PDFDocument.Add(AddKeyValue("TYPE OF WASTE", ((TypeOfWaste)ti.EWCTypeOfWaste.Value).ToString(), 40, 60, font, TableDataFontBold));
                                    }
                                    // A heading row with an empty value, placed before the three
                                    // weight rows, which use the bold font for both label and
                                    // value.
                                    PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, font, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("GROSS", ti.GrossWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("TARE", ti.TareWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("NET", ti.NetWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                }
                            }
                            else
                            {
                                PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticket.Product, 40, 60, font, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("PRODUCT", ticket.ProductDescription, 40, 60, font, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("EWC CODE", ticket.EWCCode, 40, 60, font, TableDataFontBold));
                                if (direction == "lan")
                                {
                                    PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ticket.EWCDescription, 40, 60, font, TableDataFontBold));
                                }
                                PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, font, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("GROSS", ticket.GrossWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("TARE", ticket.TareWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("NET", ticket.NetWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                            }

                            // This notice appears only for rec and lan tickets, after their
                            // product and weight rows, at 98% width.
                            var tableMaterialstable = CreateTable(new float[] { 100 }, 3, 0, "none");
                            tableMaterialstable.WidthPercentage = 98f;
                            tableMaterialstable.SetWidths(new float[] { 100 });
                            tableMaterialstable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                            tableMaterialstable.AddCell(new Phrase("MATERIALS CONTAINING TARMAC, TOPSOIL, WOOD MUST GO TO INERT RECYCLING AREA", font));

                            PDFDocument.Add(tableMaterialstable);

                            break;
                        // Header rows match the bag layout, but the product section here adds EWC
                        // codes and gross, tare and net weights.
                        default:
                            PDFDocument.Add(AddKeyValue("RADIAL", ticket.ZoneDistance, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("CAPACITY", ticket.ProductCapacity.HasValue ? ticket.ProductCapacity.ToString() : "", 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("VEHICLE", ticket.Vehicle, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("DRIVER", ticket.Driver, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierName, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierCode, 40, 60, font, TableDataFontBold));
                            PDFDocument.Add(AddKeyValue("SIC CODE", ticket.SICCode, 40, 60, font, TableDataFontBold));

                            if (ticket.TicketItems.Count > 0)
                            {
                                foreach (var ti in ticket.TicketItems)
                                {
                                    PDFDocument.Add(AddKeyValue("PRODUCT CODE", ti.Product, 40, 60, font, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("PRODUCT", ti.ProductDescription, 40, 60, font, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("EWC CODE", ti.EWCCode, 40, 60, font, TableDataFontBold));
                                    if (direction == "lan")
                                    {
                                        PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ti.EWCDescription, 40, 60, font, TableDataFontBold));
                                    }
                                    PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 40, 60, font, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("GROSS", ti.GrossWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("TARE", ti.TareWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                    PDFDocument.Add(AddKeyValue("NET", ti.NetWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                }
                            }
                            else
                            {
                                PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticket.Product, 40, 60, font, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("PRODUCT", ticket.ProductDescription, 40, 60, font, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("EWC CODE", ticket.EWCCode, 40, 60, font, TableDataFontBold));
                                if (direction == "lan")
                                {
                                    PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ticket.EWCDescription, 40, 60, font, TableDataFontBold));
                                }
                                PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 40, 60, font, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("GROSS", ticket.GrossWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("TARE", ticket.TareWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                                PDFDocument.Add(AddKeyValue("NET", ticket.NetWeight, 40, 60, TableDataFontBold, TableDataFontBold));
                            }

                            break;
                    }

                }

                //printcashvalues
                if (ticket.PrintCashValues)
                {
                    // Cash rows appear only when PrintCashValues is set. The title and VAT lines
                    // use a 70/30 split with empty values, and the money rows use 50/50.
                    PDFDocument.Add(AddKeyValue("CASH SALE INVOICE/RECEIPT", "", 70, 30, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("VAT Number " + Sender.VatNo, "", 70, 30, TableDataFontBold, TableDataFontBold));
                    // UnitOfSaleDesc is uppercased into the label, as in "RATE PER TONNE". C2
                    // formats UnitPrice as currency of the current culture with two decimals, so
                    // 12.5 prints as "£12.50" under en-GB. Net, VAT and total are passed through
                    // as given.
                    PDFDocument.Add(AddKeyValue("RATE PER " + (string.IsNullOrEmpty(ticket.UnitOfSaleDesc) ? "" : ticket.UnitOfSaleDesc.ToUpper()), string.Format("{0:C2}", ticket.UnitPrice), 50, 50, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("NET", ticket.PaymentNett, 50, 50, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 50, 50, font, TableDataFontBold));
                    PDFDocument.Add(AddKeyValue("TOTAL", ticket.PaymentGross, 50, 50, font, TableDataFontBold));
                }

                #region render questionnaire
                //add questionnaire
                if (ticket.Questionnaire != null && ticket.Questionnaire.Questions.Count() > 0)
                {
                    // Rendered only when a questionnaire exists with at least one question. The
                    // leading newline in the title puts a blank line above it.
                    PDFDocument.Add(AddKeyValue("\n" + ticket.Questionnaire.Title, "", 70, 30, TableQuestionnaireDataFontBold, TableDataFontBold));

                    foreach (var questionnaireQuestion in ticket.Questionnaire.Questions)
                    {

                        // QuestionPrint is used when set. Otherwise QuestionRaw is used with
                        // "<br/>" removed.
                        var question = !string.IsNullOrEmpty(questionnaireQuestion.QuestionPrint) ? questionnaireQuestion.QuestionPrint : questionnaireQuestion.QuestionRaw.Replace("<br/>", "");
                        //get rid of in and b as these are in the raw question
                        question = question.Replace("<i>", "");
                        question = question.Replace("</i>", "");
                        question = question.Replace("<b>", "");
                        question = question.Replace("</b>", "");

                        // AnswerType 0 is free text. The question spans the full width (100/0),
                        // and the answer goes on its own row, offset by the 10 share, with "no
                        // text" when the answer is empty.
                        if (questionnaireQuestion.AnswerType == 0)
                        {
                            PDFDocument.Add(AddKeyValue(question, "", 100, 0, TableQuestionnaireDataFont, TableQuestionnaireInputDataFont));
                            PDFDocument.Add(AddKeyValue("", !string.IsNullOrEmpty(questionnaireQuestion.Answer) ? questionnaireQuestion.Answer : "no text", 10, 90, TableQuestionnaireDataFontBold, TableQuestionnaireInputDataFont));
                        }
                        else
                        {
                            // Other answer types map "0" to "No" and "1" to "Yes". Any other value
                            // prints unchanged on the same row as the question, split 80/20.
                            var yesNo = questionnaireQuestion.Answer;
                            switch (questionnaireQuestion.Answer)
                            {
                                case "0":
                                    yesNo = "No";
                                    break;
                                case "1":
                                    yesNo = "Yes";
                                    break;
                            }

                            PDFDocument.Add(AddKeyValue(question, yesNo, 80, 20, TableQuestionnaireDataFont, TableQuestionnaireYesNoDataFont));
                        }
                    }

                    // A row holding only a newline and a space adds spacing after the last
                    // question.
                    PDFDocument.Add(AddKeyValue("\n ", "", 70, 30, TableQuestionnaireDataFontBold, TableDataFontBold));
                }
                #endregion

                //create table for footer text
                iTextSharp.text.pdf.PdfPTable tableFooterText = CreateTable(new float[] { 100 }, 3, 0, "none");
                // The footer notices are the same for every ticket, one centred row each.
                tableFooterText.WidthPercentage = 98f;
                tableFooterText.SetWidths(new float[] { 100 });
                tableFooterText.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                tableFooterText.AddCell(new Phrase("NOTE : CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", font));
                tableFooterText.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", font));
                tableFooterText.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.quarry.example", font));
                tableFooterText.AddCell(new Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL", font));
                tableFooterText.AddCell(new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011", font));
                // direction still holds this ticket's lowercased OutletCode, so only lan tickets
                // get the extra declaration.
                if (direction == "lan")
                {
                    tableFooterText.AddCell(new Phrase("I/WE CONFIRM THAT TO THE BEST OF OUR KNOWLEDGE THE WASTE BEING DELIVERED TO SITE IS AS DESCRIBED ABOVE AND DOES NOT CONTAIN, AND OR HAS BEEN CONTAMINATED WITH, ANY POLLUTING SUBSTANCES", font));
                }

                PDFDocument.Add(tableFooterText);

                // AddCell copies DefaultCell's settings when each cell is added, which is why the
                // alignment is switched before cells: labels and names are left-aligned and
                // signature images are centred.
                var signatureTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                signatureTable.WidthPercentage = 98f;
                signatureTable.SetWidths(new float[] { 100 });
                signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // The driver block is the label, then the name from ticket.Driver, then an image
                // built from the stored signature.
                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(new Phrase("Waste Producer/Carrier Signature", TableDataFontLarger));
                    signatureTable.AddCell(new Phrase(ticket.Driver, TableDataFont));
                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }

                if (ticket.OperatorSignature != null)
                {
                    // This reset is needed because the driver block leaves the default alignment
                    // centred. The operator name row appears only when WeighbridgeOperator is
                    // non-empty, and it is uppercased.
                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signatureTable.AddCell(new Phrase("Operator's Signature", TableDataFontLarger));
                    if(!String.IsNullOrEmpty(ticket.WeighbridgeOperator)) {
                        signatureTable.AddCell(new Phrase(ticket.WeighbridgeOperator.ToUpper(), TableDataFont));
                    }
                    
                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                }

                PDFDocument.Add(signatureTable);

                // Each ticket ends here, so the next starts on a fresh page. iText adds no page
                // when the current one is empty, so the final call leaves no blank page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// The constructor attaches this handler to the writer. Both overrides have empty bodies,
        /// so paging output is unchanged.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // PDFDocument page has begun...
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes one line at absolute coordinates on the writer's direct content, outside the
            /// document flow. PDF coordinates count from the page's bottom-left, so top is the
            /// baseline height above the bottom edge.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;

                // Add the text
                cb.BeginText();
                // SetTextMatrix sets the text origin, and it and ShowText must sit between
                // BeginText and EndText.
                cb.SetTextMatrix(left, top);
                // A non-embedded Helvetica font with CP1252 encoding is created on every call.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
    }
}
