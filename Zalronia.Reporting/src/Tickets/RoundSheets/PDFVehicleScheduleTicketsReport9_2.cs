/*
 * Renders one waste transfer ticket per job into a single PDF held in memory. The constructor
 * binds a document and writer to a memory stream. GeneratePDF then stores the company details,
 * opens the document and lets GenerateReportData add each job's optional logo, company header,
 * labelled rows, terms footer and two signature boxes before closing it. CompanyInfo is shared
 * state that GeneratePDF must set before any rows are built. Notes are wrapped into two short rows
 * by SplitLines. Each instance supports one GeneratePDF call, because the document it opens and
 * closes is created only in the constructor.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets {
    public class PDFVehicleScheduleTicketsReport9_2 : PDFBase {
        /// <summary>
        /// Writer that streams the document into DocumentMemoryStream and carries the close-stream
        /// flag and the page event handler.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Set by GeneratePDF and read for every ticket, so it stays null until GeneratePDF has
        /// run.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Bold weight used for the title and every row label; valueFont is the matching regular
        /// weight for row values.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK);

        private Font textFont = FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK);
        private Font textFontBold = FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Smaller grey text used for the company details block and the footer lines.
        /// </summary>
        private Font smallTextFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.GRAY);

        public PDFVehicleScheduleTicketsReport9_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen) {
            this.PDFDocument = new Document(PageSize.GetRectangle("190 1150"), 2.0f, 2.0f, 1.0f, 1.0f);
            this.DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            // Attaches a page event handler whose start and end hooks do nothing.
            pdfWrite.PageEvent = new itsEvents();
            // True makes the writer close DocumentMemoryStream when the document closes; false
            // leaves it open so GeneratePDF can rewind it for the caller.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Returns the same stream the writer filled. With CloseStream false it is rewound to the
        /// start so it can be read at once; with CloseStream true the writer has already closed it.
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user, CompanyInformation compInfo) {
            this.CompanyInfo = compInfo;

            this.PDFDocument.Open();
            GenerateReportData(data, user);
            // iText cannot close a document that has no content, so an empty job list still gets
            // one blank phrase and yields a one-page PDF.
            if (data.Count == 0) {
                this.PDFDocument.Add(new Phrase(" "));
            }
            this.PDFDocument.Close();

            if (!this.CloseStream) {
                this.DocumentMemoryStream.Position = 0L;
            }

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Adds the tickets in list order, each following straight on from the previous one. Page
        /// breaks come only from iText flowing content onto new pages.
        /// </summary>
        private void GenerateReportData(List<JobItem> data, string user) {
            try {
                foreach (JobItem item in data) {
                    // The logo is added above every ticket, but only when the company has a header
                    // image URL.
                    if (CompanyInfo.ImgRollPrinterHeaderUrl != null) {
                        Image logo = TransalateImageUrlToImage(CompanyInfo.ImgRollPrinterHeaderUrl, 62, 62);
                        this.PDFDocument.Add(logo);
                    }

                    int keyWidth = 40;
                    int valueWidth = 60;
                    string[] addr = new string[5];
                    int addrIndex = 0;
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1)) {
                        addr[addrIndex] = item.DeliveryAddressLine1;
                        addrIndex++;
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2)) {
                        addr[addrIndex] = item.DeliveryAddressLine2;
                        addrIndex++;
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3)) {
                        addr[addrIndex] = item.DeliveryAddressLine3;
                        addrIndex++;
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4)) {
                        addr[addrIndex] = item.DeliveryAddressLine4;
                        addrIndex++;
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode)) {
                        addr[addrIndex] = item.DeliveryAddressPostcode;
                        addrIndex++;
                    }
                    // Case-insensitive match on two payment names, so PaymentTypeString must not
                    // be null. Non-cash jobs print ACCOUNT, cash card jobs print VISA, and other
                    // cash jobs print their payment type upper-cased, e.g. 'Cheque' becomes
                    // 'CHEQUE'.
                    bool isCardJob = item.PaymentTypeString.ToLower() == "card payment" || item.PaymentTypeString.ToLower() == "chip & pin";
                    string usePaymentType = item.bIsCashJob ? (!isCardJob ? item.PaymentTypeString.ToUpper() : "VISA") : "ACCOUNT";

                    PdfPTable headerTable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    headerTable.HorizontalAlignment = Element.ALIGN_LEFT; //0=left, 1=centre, 2=right
                    headerTable.WidthPercentage = 98f;
                    headerTable.SetWidths(new float[] { 100f });

                    // Both header cells are centred: first the bold title, then the company block
                    // in small grey text with one detail per line.
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerTable.AddCell(new Phrase("Waste Transfer Note", headerFont));
                    headerTable.AddCell(new Phrase("\n" +
                        CompanyInfo.Name + "\n" +
                       CompanyInfo.Address1 + "\n" +
                       CompanyInfo.Address2 + "\n" +
                       CompanyInfo.Address3 + "\n" +
                       CompanyInfo.Town + " " + CompanyInfo.Postcode + "\n\n" +
                       "Tel " + CompanyInfo.Phone + "\n" +
                       "Fax " + CompanyInfo.Fax + "\n\n" +
                       "Registered Carrier " + CompanyInfo.WasteCarrierNo + "\n" +
                       "VAT No " + CompanyInfo.VatNo + "\n" +
                       "Waste Licence " + CompanyInfo.LicenceNo, smallTextFont));
                    PDFDocument.Add(headerTable);

                    //NOTE: Add space to start the rest of the content a few lines lower
                    PDFDocument.Add(new Phrase(" "));

                    // Rows are added in a fixed order whatever their values, each with a 40 to 60
                    // label-to-value split.
                    PDFDocument.Add(AddKeyValue("Ticket No", item.TicketNo, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Waste Broker", item.AccountName, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Holder of waste", item.DeliveryAddressShort, keyWidth, valueWidth, headerFont, valueFont));
                    // The four address rows after the first carry an empty label, so they read as
                    // continuation lines of one address.
                    PDFDocument.Add(AddKeyValue("Address", addr[0], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("", addr[1], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("", addr[2], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("", addr[3], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("", addr[4], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("SIC", item.SicCode, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Date of Transfer", item.Date, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Container", item.Product + "-" + item.ProductDescription, keyWidth, valueWidth, headerFont, valueFont));
                    // Prefixes 'Product ' when an exchange delivered product is set, e.g. Type
                    // 'Exchange' with OnOffRoad 'Road' gives 'Product Exchange (Road)'.
                    PDFDocument.Add(AddKeyValue("Service Type", (!string.IsNullOrEmpty(item.ExchangeDeliveredProduct) ? "Product " : "") + item.Type + " (" + item.OnOffRoad + ")", keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("EWC", item.EwcCode, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Waste", item.WasteTypeDescription, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Order No", item.OrderNo, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Disposal Site", item.Outlet, keyWidth, valueWidth, headerFont, valueFont));
                    // Notes are wrapped into at most two rows of up to 25 characters each, and
                    // text that would need a third row is not printed. SplitLines runs once per
                    // row with the same arguments. The second entry is null when the notes fit in
                    // one row, and Notes itself must not be null.
                    PDFDocument.Add(AddKeyValue("Comments", SplitLines(item.Notes, 25, 2)[0], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("", SplitLines(item.Notes, 25, 2)[1], keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Method of Payment", usePaymentType, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Vehicle Reg", item.Vehicle, keyWidth, valueWidth, headerFont, valueFont));
                    PDFDocument.Add(AddKeyValue("Driver", item.Driver, keyWidth, valueWidth, headerFont, valueFont));
                    // Money rows appear only for cash jobs and use the current culture's currency
                    // format.
                    if (item.bIsCashJob) {
                        PDFDocument.Add(AddKeyValue("Landfill / Haulage", string.Format("{0:C}", item.PaymentNet), keyWidth, valueWidth, headerFont, valueFont));
                        PDFDocument.Add(AddKeyValue("VAT", string.Format("{0:C}", item.PaymentVat), keyWidth, valueWidth, headerFont, valueFont));
                        PDFDocument.Add(AddKeyValue("Total", string.Format("{0:C}", item.PaymentGross), keyWidth, valueWidth, headerFont, valueFont));
                    }

                    // Borderless one-column table holding the terms reference and acceptance
                    // lines, centred with 5pt padding.
                    PdfPTable tableFooter = new PdfPTable(1);
                    tableFooter.DefaultCell.Border = Rectangle.NO_BORDER;
                    tableFooter.DefaultCell.VerticalAlignment = Element.ALIGN_CENTER;
                    tableFooter.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    tableFooter.DefaultCell.Padding = 5f;
                    tableFooter.AddCell(new Phrase("For T&Cs please refer to skiphire-terms.example", smallTextFont));
                    tableFooter.AddCell(new Phrase("The waste hierarchy has been considered in deciding the most appropriate waste management option", smallTextFont));
                    tableFooter.AddCell(new Phrase("I have understood and accept the terms and conditions.", smallTextFont));
                    PDFDocument.Add(tableFooter);

                    // Driver and customer boxes are stacked in one column, with a blank cell
                    // between them to separate the two signatures.
                    PdfPTable signatureTable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    signatureTable.WidthPercentage = 90f; // width table
                    signatureTable.AddCell(CreateSignatureBox("Driver Signature"));
                    signatureTable.AddCell(new Phrase(" "));
                    signatureTable.AddCell(CreateSignatureBox("Customer Signature"));
                    PDFDocument.Add(signatureTable);
                }
            } catch (Exception ex) {
                // The exception is rethrown unchanged with its original stack trace.
                string err = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Wraps text into at most maxLines lines of up to maxLength characters. It breaks at the
        /// last space inside each window, or cuts mid-word when the window has no space. Unfilled
        /// entries stay null, and text beyond the last line is dropped. Example with maxLength 25:
        /// 'collect from side gate please ring bell' gives 'collect from side gate' (cut at the
        /// space at index 22) and 'please ring bell'.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines) {
            int linesIndex = 0;
            string[] lines = new string[maxLines];
            field = field.Replace("\n", " ").Trim();

            // The field is trimmed first and each remainder is TrimStart-ed, so it never begins
            // with a space and every pass consumes at least one character.
            while (field.Length > 0 && linesIndex < maxLines) {
                string trimmedField = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength) {
                    lines[linesIndex] = trimmedField;
                    field = "";
                } else {
                    lines[linesIndex] = trimmedField.Contains(' ') ? trimmedField.Substring(0, trimmedField.LastIndexOf(' ')) : trimmedField;
                    field = field.Substring(lines[linesIndex].Length).TrimStart();
                }
                linesIndex++;
            }
            return lines;
        }

        /// <summary>
        /// Bordered empty cell with its title at the top and a 70pt minimum height left as room to
        /// sign.
        /// </summary>
        private PdfPCell CreateSignatureBox(string title) {
            PdfPCell cell = new PdfPCell();
            cell.MinimumHeight = 70f;
            cell.PaddingLeft = 5f;
            cell.BorderWidth = 0.3f;
            cell.BorderColor = BaseColor.BLACK;
            cell.AddElement(new Phrase(title));
            return cell;
        }

        /// <summary>
        /// Page event handler attached by the constructor; both hooks are empty, so pages get no
        /// extra drawing.
        /// </summary>
        public class itsEvents : PdfPageEventHelper {
            public override void OnStartPage(PdfWriter writer, Document document) {
            }
            public override void OnEndPage(PdfWriter writer, Document document) {
            }
        }
    }
}
