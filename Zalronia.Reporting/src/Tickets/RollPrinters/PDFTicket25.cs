/*
 * Builds narrow roll-printer tickets as PDFs in memory with iTextSharp, one page per PdfTicket.
 * GeneratePDF opens the document, and GenerateReportData writes each ticket in order: header,
 * body, signatures, optional payment lines and a terms line, then a new page. The outlet code
 * picks the layout. CheckOutlet sorts a few fixed codes into scrap, aggregate or the StarFarm
 * aggregates group, and the header, body and signature methods branch on those groups. Most rows
 * are small PdfPTables built by AddKeyValue or AddSingleText and added straight to the shared
 * PDFDocument. The cashValues and deductions fields carry state between methods, so each is reset
 * before a ticket or item list is processed.
 */
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket25 : PDFBase
    {
        /// <summary>
        /// The writer that binds PDFDocument to DocumentMemoryStream. The constructor creates it,
        /// and GeneratePDF passes it to SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite = null;

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// All three fonts are 7 pt Helvetica. Keys use the bold headerFont and values use
        /// valueFont, which keeps the key/value columns apart on a narrow roll.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font textFont= FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Set in AddProductInformation when any item's description marks it as a deduction. It is
        /// reset at the start of each call, so one ticket's deductions do not leak into the next.
        /// </summary>
        private bool deductions = false;
        /// <summary>
        /// Decides whether AddCashValues runs for the current ticket. GenerateReportData clears it
        /// before each ticket, and the body methods set it from PrintCashValues.
        /// </summary>
        private bool cashValues = false;

         [ThreadStatic]
         public static CompanyInformation Sender;

        /// <summary>
        /// The four paddings become the page margins. The document takes its margins in left,
        /// right, top, bottom order, so paddingRight and paddingTop are passed in swapped positions
        /// on purpose.
        /// </summary>
        public PDFTicket25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // PageSize.GetRectangle gets the string "160 " plus ticketHeight, so the width is
            // fixed at 160 and only the height comes from the caller.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Both handlers in itsEvents have empty bodies, so this event object adds nothing to
            // any page.
            pdfWrite.PageEvent = new itsEvents();

            // With CloseStream false, closing the document leaves the MemoryStream open for the
            // caller. With true, the stream is closed when PDFDocument.Close runs.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the same DocumentMemoryStream the constructor created, so each instance is meant
        /// to produce one document. printInteraction is optional, and null or empty skips
        /// SetupPrint.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Sender is static per thread. AddHeader reads it for every ticket, so it must be
            // assigned before GenerateReportData runs.
            Sender = sender;

            PDFDocument.Open();
            GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                // SetupPrint runs after all content is written but while the document is still
                // open, before Close finalises the writer.
                SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            if (!CloseStream)
            {
                //Move memory stream to position 0 so that consuming code can read from the start
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each ticket becomes one page section that ends with NewPage. The next ticket's header
        /// therefore starts on a fresh page.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (var item in data)
                {
                    // cashValues must be cleared per ticket, because the body methods only ever
                    // set it to true or to PrintCashValues. A true from one ticket would otherwise
                    // print payment lines on the next.
                    cashValues = false;
                    AddHeader(item.OutletCode);
                    AddLineBreak();

                    // Outlets in the StarFarm aggregates group ("SFA" in CheckOutlet) get their
                    // own body layout. Every other code, including unknown ones, uses the general
                    // body.
                    if (OutletIsStarFarmAggregates(item.OutletCode))
                        AddBodyToTicket_StarFarmSpecific(item);
                    else
                        AddBodyToTicket(item);

                    AddLineBreak();
                    AddSignatures(item.DriverSignature, item.OperatorSignature, item.TimeOnSite, item.OutletCode);

                    // Payment lines come after the signatures and only when the body set
                    // cashValues for this ticket.
                    if (cashValues)
                    {
                        AddCashValues(item.PaymentVatt, item.PaymentGross, item.PaymentReceived, item.PaymentMethod);
                    }

                    PDFDocument.Add(AddSingleText("Please refer to www.northfield-waste.example for our terms and conditions.", textFont));

                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string x = ex.Message;
                // The bare throw rethrows the original exception with its stack trace intact, so
                // the caller sees the real failure point.
                throw;
            }
        }

        /// <summary>
        /// Reads the thread-static Sender, so GeneratePDF must have set it on the same thread. The
        /// header is a one-column centred table: logo, spacer, an optional title, spacer, then the
        /// sender's address block.
        /// </summary>
        public void AddHeader(string OutletCode)
        {
            Image Logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

            var Header = CreateTable(new float[] { 100 }, 0f, 0f);
            Header.WidthPercentage = 98;
            Header.SetWidths(new float[] { 100 });
            Header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            Header.AddCell(Logo);
            Header.AddCell(new Phrase(" "));

            string headerAddress = "";
            if (OutletIsStarFarmAggregates(OutletCode))
            {
                Header.AddCell(new Phrase("Recycled Aggregate Delivery Ticket", headerFont));
                // The StarFarm layout leaves out Sender.Name, puts "Nr." before Town, and adds a
                // "Recycled Aggregate Delivery Ticket" title above the address.
                headerAddress = string.Format("{0}, {1}, Nr. {2},\n{3}, {4}\nT: {5}\nF: {6}\nE: {7}\nVAT No: {8}", Sender.Address1, Sender.Address2, Sender.Town, Sender.Address3, Sender.Postcode, Sender.Phone, Sender.Fax, Sender.Email, Sender.VatNo);
            }
            else
            {
                headerAddress = string.Format("{0}, {1}, {2},\n{3}, {4}\nT: {5}\nF: {6}\nE: {7}\nVAT No: {8}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode, Sender.Phone, Sender.Fax, Sender.Email, Sender.VatNo);
            }
            Header.AddCell(new Phrase(" "));
            Header.AddCell(new Phrase(headerAddress, valueFont));

            PDFDocument.Add(Header);
        }

        /// <summary>
        /// TicketItem is the first item or null. It is passed on only so AddProductInformation can
        /// choose its heading and row layout from that item's ProductActivityCode.
        /// </summary>
        public void AddBodyToTicket(PdfTicket item)
        {
            var TicketItem = item.TicketItems.FirstOrDefault();
            AddTransferStation(item.OutletName, item.OutletAddress1, item.OutletAddress2, item.OutletAddress3, item.OutletPostcode);

            // Scrap outlets show the licence number and its issuer. All other outlets show the
            // same OutletWasteCode under the "Permit No" label.
            if (OutletIsScrap(item.OutletCode))
            {
                PDFDocument.Add(AddKeyValue("Scrap Licence No: ", item.OutletWasteCode, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Issued By: ", item.OutletWasteCodeIssuedBy, 40f, 60f));
            }
            else
                PDFDocument.Add(AddKeyValue("Permit No: ", item.OutletWasteCode, 40f, 60f));

            AddLineBreak();

            PDFDocument.Add(AddKeyValue("Ticket No: ", item.TicketNo, 40f, 60f));
            // TimeOnSite is a string parsed with Convert.ToDateTime using the current culture.
            // Empty or null prints a blank value, and text that does not parse throws out of
            // GenerateReportData.
            PDFDocument.Add(AddKeyValue("Date: ", !string.IsNullOrEmpty(item.TimeOnSite) ? Convert.ToDateTime(item.TimeOnSite).ToShortDateString() : "", 40f, 60f));
            PDFDocument.Add(AddKeyValue("Time: ", !string.IsNullOrEmpty(item.TimeOnSite) ? Convert.ToDateTime(item.TimeOnSite).ToShortTimeString() : "", 40f, 60f));
            PDFDocument.Add(AddKeyValue("Customer: ", item.AccountName, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Customer Acc No: ", item.AccountNo, 40f, 60f));
            if (OutletIsScrap(item.OutletCode)) PDFDocument.Add(AddKeyValue("Cheque/Transaction No: ", item.PaymentCreditAuthNo, 40f, 60f));
            string deliveryAddress = BuildCustomerAddress(item);
            PDFDocument.Add(AddKeyValue("Vehicle Reg: ", item.Vehicle, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Site Address: ", deliveryAddress, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Area: ", item.AreaDescription, 40f, 60f));
            AddLineBreak();

            // Scrap tickets get no weighing block. They get per-item rates and values and a total
            // instead.
            if (!OutletIsScrap(item.OutletCode))
                AddWeighingInformation(item);

            AddProductInformation(item, TicketItem);

            if (OutletIsScrap(item.OutletCode))
            {
                PDFDocument.Add(AddKeyValue("Total: ", item.TotalPrice, 40f, 60f));
                AddLineBreak();
                PDFDocument.Add(new Phrase("Customer Declaration", headerFont));
                PDFDocument.Add(AddSingleText("I confirm that the material stated is my own property or that I have full authority to sell it to Northfield Waste Ltd.", textFont));
            }

            // The container and waste-hierarchy declarations print for every outlet that
            // CheckOutlet does not class as aggregate, scrap outlets included.
            if (!OutletIsAggregate(item.OutletCode))
            {
                PDFDocument.Add(AddSingleText("I confirm that all containers that had previously held hazardous substances are empty and have been cleansed prior to deposit with Northfield Waste Ltd by an authorised contractor and no hazardous residue is present within the containers.", textFont));
                PDFDocument.Add(AddSingleText("By signing below I confirm that the above details are correct and that I have fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));
            }
        }

        /// <summary>
        /// Lays out the StarFarm aggregates ticket. The ticket number comes first, and fields
        /// appear in a different order from AddBodyToTicket. Product descriptions from all items
        /// are shown together instead of per-item rows.
        /// </summary>
        public void AddBodyToTicket_StarFarmSpecific(PdfTicket item)
        {

            if (OutletIsStarFarmAggregates(item.OutletCode)) PDFDocument.Add(AddKeyValue("Ticket No: ", item.TicketNo, 40f, 60f));

            AddTransferStation(item.OutletName, item.OutletAddress1, item.OutletAddress2, item.OutletAddress3, item.OutletPostcode);
            PDFDocument.Add(AddKeyValue("Permit No: ", item.OutletWasteCode, 40f, 60f));

            AddLineBreak();

            string deliveryAddress = BuildCustomerAddress(item);
            PDFDocument.Add(AddKeyValue("Customer Name: ", item.AccountName, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Customer Address: ", deliveryAddress, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Customer Account No: ", item.AccountNo, 40f, 60f));

            AddLineBreak();


            #region Product Description

            // With items present, each non-empty item description becomes one line of a single
            // value cell. For example, "10mm" and "" give just "10mm". With no items, the
            // ticket-level ProductDescription is used instead.
            if (item.TicketItems.Count() > 0)
            {
                List<string> productDescriptions = new List<string>();
                foreach (var ticketItem in item.TicketItems)
                {
                    if (!string.IsNullOrEmpty(ticketItem.ProductDescription))
                        productDescriptions.Add(ticketItem.ProductDescription);
                }
                string descriptions = string.Join("\n", productDescriptions);
                // This key column is 46 wide instead of the usual 40, so this row's columns do not
                // line up exactly with the rows around it.
                PDFDocument.Add(AddKeyValue("Product Description: ", descriptions, 46f, 60f));

            }
            else
            {
                PDFDocument.Add(AddKeyValue("Product Description: ", item.ProductDescription, 40f, 60f));
            }

            #endregion

            AddLineBreak();

            PDFDocument.Add(AddKeyValue("Statement: ", "This Product was produced in line with the WRAP Quality Protocol for producing 'Aggregates from Inert Waste'.", 40f, 60f));

            AddLineBreak();

            PDFDocument.Add(AddKeyValue("Date: ", !string.IsNullOrEmpty(item.TimeOnSite) ? Convert.ToDateTime(item.TimeOnSite).ToShortDateString() : "", 40f, 60f));
            PDFDocument.Add(AddKeyValue("Time: ", !string.IsNullOrEmpty(item.TimeOnSite) ? Convert.ToDateTime(item.TimeOnSite).ToShortTimeString() : "", 40f, 60f));

            AddLineBreak();

            AddWeighingInformation(item);

            AddLineBreak();

            PDFDocument.Add(AddKeyValue("Vehicle Registration: ", item.Vehicle, 40f, 60f));

            AddLineBreak();

            PDFDocument.Add(AddKeyValue("Driver Name: ", item.Driver, 40f, 60f));

            // This layout never calls AddProductInformation, so it sets cashValues here straight
            // from the ticket's flag.
            cashValues = item.PrintCashValues;
        }

        /// <summary>
        /// Combines all items into one gross/tare/net summary instead of listing weights per item.
        /// </summary>
        private void AddWeighingInformation(PdfTicket item)
        {
            PDFDocument.Add(AddKeyValue("Weighing Information", "", 90f, 10f));


            // Gross is the largest GrossWeightValue among items that have one, and tare is the
            // smallest TareWeightValue. For example, items with gross 12000 and 11500 and tare
            // 8000 and 7900 show 12000 and 7900. If no item has a value, the result is null and
            // the value cell is blank.
            decimal? grossQty = item.TicketItems.Where(a => a.GrossWeightValue.HasValue).OrderByDescending(a => a.GrossWeightValue).Select(a => a.GrossWeightValue).FirstOrDefault();
            decimal? tareQty = item.TicketItems.Where(a => a.TareWeightValue.HasValue).OrderBy(a => a.TareWeightValue).Select(a => a.TareWeightValue).FirstOrDefault();
            // Summing nullable decimals skips nulls and gives 0 rather than null when nothing is
            // summed. So net always has a value and can print as "0 KG".
            decimal? netQty = item.TicketItems.Sum(a => a.NetWeightValue);

            // Math.Round to 0 places uses banker's rounding by default, so 1234.5 prints as "1234
            // KG" and 1235.5 as "1236 KG".
            PDFDocument.Add(AddKeyValue("Gross Weight: ", grossQty.HasValue ? Math.Round(grossQty.Value, 0).ToString() + " KG" : "", 40f, 60f));
            PDFDocument.Add(AddKeyValue("Tare Weight: ", tareQty.HasValue ? Math.Round(tareQty.Value, 0) .ToString() + " KG" : "", 40f, 60f));
            PDFDocument.Add(AddKeyValue("Net Weight: ", netQty.HasValue ? Math.Round(netQty.Value, 0).ToString() + " KG" : "", 40f, 60f));
        }
        
        /// <summary>
        /// Writes a heading, then builds two 40/60 tables. oddLines holds per-item rows, and
        /// deducts holds items marked as deductions. Cells are always added in key/value pairs,
        /// with blank pairs used as spacers, so each key stays in the left column beside its value.
        /// </summary>
        private void AddProductInformation(PdfTicket item, PdfTicketItem TicketItem)
        {
            if (OutletIsScrap(item.OutletCode))
            {
                PDFDocument.Add(AddKeyValue("SCRAP Items", "", 90f, 10f));
            }
            else
            {
                // The heading depends only on the first item's ProductActivityCode. "Q" gives
                // "Product Description", and anything else, or no items, gives "Waste Items".
                if (TicketItem != null && TicketItem.ProductActivityCode == "Q")
                {
                    PDFDocument.Add(AddKeyValue("Product Description", "", 90f, 10f));
                }
                else
                {
                    PDFDocument.Add(AddKeyValue("Waste Items", "", 90f, 10f));
                }
            }

            int counter = 0;

            int wasteCount = item.TicketItems.Count;
            float[] odd_widths = { 40, 60 };
            PdfPTable oddLines = CreateTable(odd_widths, 0f, 0f, "none");
            oddLines.WidthPercentage = 95f;
            oddLines.SetWidths(odd_widths);
            oddLines.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            float[] deductions_widths = { 40, 60 };
            PdfPTable deducts = CreateTable(deductions_widths, 0f, 0f, "none");
            deducts.WidthPercentage = 95f;
            deducts.SetWidths(deductions_widths);
            deducts.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // The deducts table starts with its own heading pair, so it is only worth adding when
            // at least one deduction row follows.
            deducts.AddCell(new Phrase("Deductions", headerFont));
            deducts.AddCell(new Phrase(" "));
            deductions = false;

            if (wasteCount > 0)
            {
                // counter rises once per item inside the foreach, so after one full pass it equals
                // wasteCount and the while loop ends. Each item is written once.
                while (counter < wasteCount)
                {
                    foreach (PdfTicketItem wasteItem in item.TicketItems)
                    {
                        // The match is case-insensitive because both sides are lower-cased. For
                        // example, "Rubber Deduction" goes to the deducts table, not to oddLines.
                        if (wasteItem.ProductDescription.ToLower().Contains("deductible") || wasteItem.ProductDescription.ToLower().Contains("deduction"))
                        {
                            deductions = true;
                            deducts.AddCell(new Phrase("Rate: ", headerFont));
                            deducts.AddCell(new Phrase(wasteItem.PPU + " per " + wasteItem.Unit, valueFont));
                            deducts.AddCell(new Phrase("Value: ", headerFont));
                            deducts.AddCell(new Phrase(wasteItem.TotalPrice, valueFont));
                            deducts.AddCell(new Phrase(" "));
                            deducts.AddCell(new Phrase(" "));
                        }
                        else
                        {
                            // The row layout again follows the first item's ProductActivityCode,
                            // not each item's own code. Under a non-"Q" first item, CodedContainer
                            // items skip the container, EWC and waste type rows but still get a
                            // weight row.
                            if (TicketItem != null && TicketItem.ProductActivityCode != "Q")
                            {
                                if (wasteItem.TransItemType != Core.Transaction.ItemType.CodedContainer)
                                {
                                    oddLines.AddCell(new Phrase("Container: ", headerFont));
                                    oddLines.AddCell(new Phrase(wasteItem.ProductDescription, valueFont));
                                    oddLines.AddCell(new Phrase("EWC Code: ", headerFont));
                                    oddLines.AddCell(new Phrase(wasteItem.EWCCode, valueFont));
                                    oddLines.AddCell(new Phrase("WasteType: ", headerFont));
                                    oddLines.AddCell(new Phrase(wasteItem.WasteTypeDesc, valueFont));
                                }
                            }
                            else
                            {
                                oddLines.AddCell(new Phrase("EWC Code: ", headerFont));
                                oddLines.AddCell(new Phrase(wasteItem.EWCCode, valueFont));
                                oddLines.AddCell(new Phrase("Product: ", headerFont));
                                oddLines.AddCell(new Phrase(wasteItem.ProductDescription, valueFont));
                            }

                            oddLines.AddCell(new Phrase("Item Weight: ", headerFont));
                            // Only the text ".00" is swapped for " KG". For example, "1520.00"
                            // becomes "1520 KG", while "1520.50" prints unchanged with no unit.
                            oddLines.AddCell(new Phrase(!string.IsNullOrEmpty(wasteItem.NetWeight) ? wasteItem.NetWeight.Replace(".00", " KG") : "", valueFont));
                            oddLines.AddCell(new Phrase(" "));
                            oddLines.AddCell(new Phrase(" "));


                            if (OutletIsScrap(item.OutletCode))
                            {
                                oddLines.AddCell(new Phrase("Rate: ", headerFont));
                                oddLines.AddCell(new Phrase(wasteItem.PPU + " per " + wasteItem.Unit, valueFont));
                                oddLines.AddCell(new Phrase("Value: ", headerFont));
                                // Any minus sign is removed from the scrap value. For example,
                                // "-12.50" prints as "12.50".
                                oddLines.AddCell(new Phrase(!string.IsNullOrEmpty(wasteItem.TotalPrice) && wasteItem.TotalPrice.Contains("-") ? wasteItem.TotalPrice.Replace("-", "") : wasteItem.TotalPrice, valueFont));
                                oddLines.AddCell(new Phrase(" "));
                                oddLines.AddCell(new Phrase(" "));
                            }
                        }
                        counter++;
                        // Only reached when the ticket has at least one item. With an empty item
                        // list, the general body never sets cashValues.
                        if (item.PrintCashValues)
                        {
                            cashValues = true;
                        }
                    }
                }
            }

            PDFDocument.Add(oddLines);
            // The deductions table is added only for scrap outlets that had at least one deduction
            // item.
            if (OutletIsScrap(item.OutletCode) & deductions) PDFDocument.Add(deducts);
        }

        private void AddTransferStation(string OutletName, string OutletAddress1, string OutletAddress2, string OutletAddress3, string OutletPostcode)
        {
            PdfPTable TransferStation = CreateTable(new float[] { 100 }, 0f, 0f);
            TransferStation.WidthPercentage = 98;
            TransferStation.SetWidths(new float[] { 100 });
            TransferStation.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // The whole outlet address sits in one key/value row nested in a one-column table.
            // Each address part goes on its own line, and empty parts still leave a blank line.
            TransferStation.AddCell(AddKeyValue("Permitted Site Details: ", string.Format("{0}\n{1}\n{2}\n{3}\n{4}", OutletName, OutletAddress1, OutletAddress2, OutletAddress3, OutletPostcode), 40f, 60f));

            PDFDocument.Add(TransferStation);
        }

        /// <summary>
        /// Builds one single-column table whose rows depend on which signatures exist and on the
        /// outlet group. DefaultCell settings apply to every later AddCell call, which is why
        /// alignment and borders are switched and put back between rows.
        /// </summary>
        private void AddSignatures(System.Drawing.Image DriverSignature, System.Drawing.Image OperatorSignature, string TimeOnSite, string OutletCode)
        {
            PdfPTable signatureTable = CreateTable(new float[] { 100 }, 4, 0f);
            signatureTable.WidthPercentage = 98;
            signatureTable.SetWidths(new float[] { 100 });

            signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // A captured driver signature is drawn for every outlet except the StarFarm aggregates
            // group. That group gets an empty signing box below instead.
            if (DriverSignature != null && !OutletIsStarFarmAggregates(OutletCode))
            {
                if (!OutletIsAggregate(OutletCode))
                {
                    signatureTable.AddCell(new Phrase("Goods recieved by (Signed on behalf of customer)", headerFont));
                }

                signatureTable.AddCell(new Phrase("Driver Signature", headerFont));
                signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Signature bitmaps are converted with white, the colour of the page, as the
                // transparency colour argument to Image.GetInstance.
                signatureTable.AddCell(Image.GetInstance(DriverSignature, BaseColor.WHITE));
            }

            // Aggregate outlets get a tall bordered empty cell to sign on paper. The default
            // height, border width and colour are saved first so the operator rows below keep the
            // normal unbordered style.
            if (OutletIsAggregate(OutletCode) || OutletIsStarFarmAggregates(OutletCode))
            {
                var currentCellHeight = signatureTable.DefaultCell.Height;
                var currentBorderWidth = signatureTable.DefaultCell.BorderWidth;
                var currentBorderColor = signatureTable.DefaultCell.BorderColor;
                signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                if (OutletIsStarFarmAggregates(OutletCode))
                    signatureTable.AddCell(new Phrase("Goods received by / signed on behalf of customer", headerFont));
                else
                    signatureTable.AddCell(new Phrase("Goods received by (Signed on behalf of customer)", headerFont));

                // FixedHeight 70 with a 1-wide black border turns the blank phrase below into a
                // visible box.
                signatureTable.DefaultCell.FixedHeight = 70;
                signatureTable.DefaultCell.BorderWidth = 1;
                signatureTable.DefaultCell.BorderColor = BaseColor.BLACK;

                signatureTable.AddCell(new Phrase(" "));


                signatureTable.DefaultCell.FixedHeight = currentCellHeight;
                signatureTable.DefaultCell.BorderWidth = currentBorderWidth;
                signatureTable.DefaultCell.BorderColor = currentBorderColor;
                if (OutletIsStarFarmAggregates(OutletCode))
                    signatureTable.AddCell(AddKeyValue("Date: ", !string.IsNullOrEmpty(TimeOnSite) ? Convert.ToDateTime(TimeOnSite).ToShortDateString() : "", 40f, 60f));
            }

            // The operator signature prints for any outlet when present. StarFarm tickets repeat
            // the date under it, just as under the customer box.
            if (OperatorSignature != null)
            {
                signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                signatureTable.AddCell(new Phrase("Weighbridge Operator Signature", headerFont));
                signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                signatureTable.AddCell(Image.GetInstance(OperatorSignature, BaseColor.WHITE));
                if (OutletIsStarFarmAggregates(OutletCode))
                    signatureTable.AddCell(AddKeyValue("Date: ", !string.IsNullOrEmpty(TimeOnSite) ? Convert.ToDateTime(TimeOnSite).ToShortDateString() : "", 40f, 60f));
            }

            PDFDocument.Add(signatureTable);
        }

        private void AddCashValues(string PaymentVatt, string PaymentGross, string PaymentReceived, string PaymentMethod)
        {
            PDFDocument.Add(AddKeyValue("VAT", PaymentVatt, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Gross", PaymentGross, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Received", PaymentReceived, 40f, 60f));
            PDFDocument.Add(AddKeyValue("Method", PaymentMethod, 40f, 60f));
        }

        /// <summary>
        /// Joins the non-empty delivery address parts in order, each followed by a newline. For
        /// example, name "Site A" and postcode "AB1" give "Site A\nAB1\n". If every part is empty,
        /// the result is an empty string.
        /// </summary>
        private string BuildCustomerAddress(PdfTicket item)
        {
            StringBuilder address = new StringBuilder();

            if (!string.IsNullOrEmpty(item.DeliveryAddressName))
            {
                address.Append(item.DeliveryAddressName + "\n");
            }
            if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
            {
                address.Append(item.DeliveryAddressLine1 + "\n");
            }
            if (!string.IsNullOrEmpty(item.DeliveryAddressLine2))
            {
                address.Append(item.DeliveryAddressLine2 + "\n");
            }
            if (!string.IsNullOrEmpty(item.DeliveryAddressLine3))
            {
                address.Append(item.DeliveryAddressLine3 + "\n");
            }
            if (!string.IsNullOrEmpty(item.DeliveryAddressLine4))
            {
                address.Append(item.DeliveryAddressLine4 + "\n");
            }
            if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode))
            {
                address.Append(item.DeliveryAddressPostcode + "\n");
            }
            return address.ToString();
        }

        /// <summary>
        /// A one-row table holding a single space serves as vertical spacing between sections.
        /// </summary>
        private void AddLineBreak()
        {
            PDFDocument.Add(AddSingleText(" ", valueFont));
        }

        private bool OutletIsScrap(string OutletCode)
        {
            return CheckOutlet(OutletCode, true, false, false);
        }

        private bool OutletIsAggregate(string OutletCode)
        {
            return CheckOutlet(OutletCode, false, true, false);
        }

        private bool OutletIsStarFarmAggregates(string OutletCode)
        {
            return CheckOutlet(OutletCode, false, false, true);
        }

        /// <summary>
        /// Each wrapper asks about exactly one group by setting one of the three flags. For
        /// example, "SFA" counts as both aggregate and StarFarm aggregates. "GGI", "GGO", "BGI" and
        /// "BGO" count as scrap. Any other code, including null, matches no case and returns false
        /// for every group.
        /// </summary>
        private bool CheckOutlet(string OutletCode, bool IsOutletScrap, bool IsOutletAggregate, bool IsOutletStarFarmAggregates)
        {
            bool IsScrap = false;
            bool IsAggregate = false;
            bool IsMixedAggregate = false;

            switch (OutletCode)
            {
                case "GGI":
                case "GGO":
                case "BGI":
                case "BGO":
                    IsScrap = true;
                    break;

                case "SFA":
                    IsAggregate = true;
                    IsMixedAggregate = true;
                    break;
            }

            return ((IsOutletStarFarmAggregates && IsMixedAggregate) || (IsOutletAggregate && IsAggregate)) || (IsOutletScrap && IsScrap);
        }

        /// <summary>
        /// Returns a two-column table at 98% of the page width, split in the given ratio. For
        /// example, 40/60 gives the key 40% of that width. With 90/10 and an empty value, it works
        /// as a section heading.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable TransferStation = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0f);
            TransferStation.WidthPercentage = 98;
            TransferStation.SetWidths(new float[] { keyWidth, valueWidth });
            TransferStation.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            TransferStation.AddCell(new Phrase(key, headerFont));
            TransferStation.AddCell(new Phrase(value, valueFont));
            return TransferStation;
        }

        /// <summary>
        /// The one-column counterpart of AddKeyValue, used for free text, declarations and spacer
        /// lines in the given font.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable TransferStation = CreateTable(new float[] { 100 }, 2, 0f);
            TransferStation.WidthPercentage = 98;
            TransferStation.SetWidths(new float[] { 100 });
            TransferStation.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            TransferStation.AddCell(new Phrase(value, font));
            return TransferStation;
        }

        /// <summary>
        /// Page event handler whose start and end hooks are empty overrides, so no per-page headers
        /// or footers are drawn.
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
