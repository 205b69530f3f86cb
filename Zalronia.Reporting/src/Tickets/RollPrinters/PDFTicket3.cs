/*
 * Builds a narrow roll-printer PDF, one page per ticket, and returns it as a MemoryStream. The
 * constructor sizes the page, binds a PdfWriter to the document and stream, and sets whether
 * closing also closes the stream. GeneratePDF stores the sender in a thread-static field, opens
 * the document and calls GenerateReportData, which adds a stack of small tables for each ticket.
 * It then optionally applies print settings and closes the document. Every label and value row
 * comes from AddKeyValue, which reads the mutable headerFont field at call time, so the order in
 * which that field changes matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia;
using Zalronia.Core;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Narrow 80-point roll ticket that uses 4 pt fonts. The page height comes from ticketHeight.
    /// </summary>
    public class PDFTicket3 : PDFBase
    {

        /// <summary>
        /// Margins arrive as left, top, right, bottom but are passed on as left, right, top,
        /// bottom, which is the order the iTextSharp Document constructor expects. Each instance
        /// owns one document, stream and writer, so it can produce only one PDF.
        /// </summary>
        public PDFTicket3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
                        bool closeWriterOpen, string ticketHeight)
        {

            // ticketHeight is joined into the "width height" string that PageSize.GetRectangle
            // parses, so it must hold a number or the constructor fails.
            this.PDFDocument = new Document(PageSize.GetRectangle("80 " + ticketHeight),
                                        paddingLeft, paddingRight,
                                        paddingTop, paddingBottom);
            // The whole PDF is built in memory; nothing is written to disk here.
            this.DocumentMemoryStream = new MemoryStream();
           // Each instance has its own writer, bound to its own document and stream.
           this.pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            // The page-event handler has empty overrides, so it draws nothing extra on any page.
            this.pdfWrite.PageEvent = new PDFTicket3.itsEvents();
            // Despite its name, closeWriterOpen set to true makes the writer close the stream, and
            // GeneratePDF then skips the rewind.
            this.CloseStream = closeWriterOpen;
            // If CloseStream is true, closing the document disposes the returned MemoryStream.
            this.pdfWrite.CloseStream = this.CloseStream;

        }

        /// <summary>
        /// Kept so GeneratePDF can pass the same writer to SetupPrint after the content has been
        /// added.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Set by each GeneratePDF call and held per thread; VAT number and carrier licence rows
        /// read it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// Black text colour field; the fonts below set their colour directly.
        /// </summary>
        private iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        /// <summary>
        /// Bold 4 pt font for labels. GenerateReportData swaps it for a 3 pt version around the
        /// carrier licence rows, and AddKeyValue and the signature labels read whichever version is
        /// current.
        /// </summary>
        private iTextSharp.text.Font headerFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 4, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        /// <summary>
        /// Normal 4 pt font used for the value column of every AddKeyValue row.
        /// </summary>
        private iTextSharp.text.Font valueFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 4, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
        /// <summary>
        /// Same settings as valueFont, used for the fixed declaration paragraph through
        /// AddSingleText.
        /// </summary>
        private iTextSharp.text.Font textFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 4, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// One call per instance, because the document is opened and closed inside the call.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Sender must be set before GenerateReportData runs, because each ticket reads the
            // logo URL, VAT number and carrier licence fields from it. A null sender fails on the
            // first ticket but not on an empty list.
            Sender = sender;
            // The document must be open before any Add call, or iTextSharp rejects the content.
            PDFDocument.Open();
            this.GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                // Print settings go on the writer after the content exists but before Close,
                // because the writer is finished once the document closes.
                base.SetupPrint(printInteraction, this.pdfWrite);
            }
            // Closing writes the PDF trailer into DocumentMemoryStream; before this the stream
            // does not hold a complete file.
            PDFDocument.Close();
            // The stream is rewound only when it stays open, so callers can read it straight away.
            if (!this.CloseStream)
            {
                // After writing, Position sits at the end, so a reader starting there would see
                // zero bytes.
                this.DocumentMemoryStream.Position = 0;
            }
            // The caller receives the instance's own stream, which is closed already when
            // CloseStream was true.
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// One page per ticket. Exceptions are passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            // Failures from a single ticket, such as a null Sender or Direction, abort the whole
            // batch. Pages already added are not returned.
            try
            {
                // Tickets are written in list order, and each one ends with NewPage so the next
                // starts on a fresh page.
                foreach (var item in data)
                {
                    // The logo is loaded again for every ticket from the same Sender URL, so a
                    // batch of n tickets makes n conversions.
                    Image imgLogoImage = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    // A single 100-unit column, so each AddCell below becomes its own full-width
                    // row: first the logo, then the address block.
                    PdfPTable headerTable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    // 98% of the width between the margins, matching every other table on the
                    // ticket so their edges line up.
                    headerTable.WidthPercentage = 98;
                    headerTable.SetWidths(new float[] { 100f });
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    // The logo cell takes the centred alignment set on DefaultCell just above.
                    headerTable.AddCell(imgLogoImage);
                    // The header uses the ticket's outlet details, not the Sender's. Empty parts
                    // still produce blank lines.
                    headerTable.AddCell(new Phrase(
                        item.OutletName +
                        "\n" + item.OutletAddress1 +
                        "\n" + item.OutletAddress2 +
                        "\n" + item.OutletAddress3 +
                        "\n" + item.OutletPostcode +
                        "\n" + item.OutletPhone +
                        "\n\nControlled Waste Transfer Note\n\n",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 4, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));

                    // The header table always comes first on each page, above all label and value
                    // rows.
                    PDFDocument.Add(headerTable);


                    // Comes from the Sender, so every ticket in the batch shows the same VAT
                    // number.
                    PDFDocument.Add(
                        AddKeyValue(
                            "VAT Reg",
                            Sender.VatNo,
                            40,
                            60
                            )
                        );

                    // The licence row shows the outlet's waste code rather than the Sender's
                    // licence number.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Site Licence",
                            item.OutletWasteCode,
                            40,
                            60
                            )
                        );

                    // Direction must not be null here, or ToLower throws and ends the run. The
                    // match is case-insensitive on "out".
                    if (item.Direction.ToLower() == "out")
                    {
                        // headerFont is a field, so this smaller 3 pt bold lets the longer labels
                        // fit in the 40% column. It must be restored afterwards, or every later
                        // row and the signature labels stay at 3 pt.
                        headerFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 3, iTextSharp.text.Font.BOLD, BaseColor.BLACK);

                        // Added while headerFont is the 3 pt bold, so only these two labels print
                        // smaller.
                        PDFDocument.Add(
                            AddKeyValue(
                                "Waste Carrier Licence",
                                Sender.WasteCarrierNo,
                                40,
                                60
                                )
                            );

                        // Expiry is taken from Sender as a string and printed as given, with no
                        // date formatting.
                        PDFDocument.Add(
                            AddKeyValue(
                                "Waste Licence Expiry",
                                Sender.WasteCarrierNoExpiry,
                                40,
                                60
                                )
                            );

                        // Restores the normal 4 pt header font.
                        headerFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 4, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
                    }

                    // A null Date prints an empty value but the row still appears. A set date uses
                    // the default DateTime ToString of the current culture.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Date",
                            item.Date.HasValue ? item.Date.ToString() : "",
                            40,
                            60
                            )
                        );

                    // The raw Direction text is printed, so "OUT" and "out" both pass the check
                    // above but appear as stored.
                    PDFDocument.Add(
                        AddKeyValue(
                            "In / Out",
                            item.Direction,
                            40,
                            60
                            )
                        );

                    // Always printed. The Skip and Material rows below add a second reference only
                    // in some cases.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Ticket No",
                            item.TicketNo,
                            40,
                            60
                            )
                        );

                    // Only Skip and Material jobs get a second ticket-number row; other types show
                    // just Ticket No.
                    if (item.Type == OperationJobType.Skip)
                    {
                        // Printed for every Skip job, even when SkipTicketNo is empty.
                        PDFDocument.Add(
                            AddKeyValue(
                                "Skip Ticket",
                                item.SkipTicketNo,
                                40,
                                60
                            ));
                    }
                    else if (item.Type == OperationJobType.Material && item.MaterialTicketNo != item.TicketNo)
                    {
                        // Shown only when it differs from TicketNo, so the same number is not
                        // printed twice. Example: TicketNo "M12" and MaterialTicketNo "M12" gives
                        // no row. The == test is an ordinal, case-sensitive string comparison.
                        PDFDocument.Add(
                            AddKeyValue(
                                "Material Ticket",
                                item.MaterialTicketNo,
                                40,
                                60
                            ));
                    }

                    // From here on most rows are unconditional; an empty or null field still
                    // produces a labelled row with a blank value.
                    PDFDocument.Add(
                            AddKeyValue(
                                "Account No",
                                item.AccountNo,
                                40,
                                60
                            ));

                    // Account name follows the account number and is printed as given.
                    PDFDocument.Add(
                            AddKeyValue(
                                "Account",
                                item.AccountName,
                                40,
                                60
                            ));


                    // Only non-empty address parts are kept, each followed by a newline.
                    StringBuilder deliveryAddressFull = new StringBuilder();
                    // Example trace: Name "Yard 3", Line1 "High St", other parts empty gives "Yard
                    // 3\nHigh St\n". With every part empty the Delivery row shows a blank value.
                    if (!string.IsNullOrEmpty(item.DeliveryAddressName)) { deliveryAddressFull.Append(item.DeliveryAddressName + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1)) { deliveryAddressFull.Append(item.DeliveryAddressLine1 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2)) { deliveryAddressFull.Append(item.DeliveryAddressLine2 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3)) { deliveryAddressFull.Append(item.DeliveryAddressLine3 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4)) { deliveryAddressFull.Append(item.DeliveryAddressLine4 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode)) { deliveryAddressFull.Append(item.DeliveryAddressPostcode + "\n"); }

                    // The whole multi-line address goes into one value cell, so the row grows
                    // taller with each kept line.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Delivery",
                            deliveryAddressFull.ToString(),
                            40,
                            60
                            )
                        );

                    // SIC code and description are separate rows, both taken from the ticket.
                    PDFDocument.Add(
                        AddKeyValue(
                            "SIC Code",
                            item.SICCode,
                            40,
                            60
                            )
                        );

                    // The description is printed as given, even when it is long.
                    PDFDocument.Add(
                        AddKeyValue(
                            "SIC Description",
                            item.SICDescription,
                            40,
                            60
                            )
                        );

                    // Intake jobs leave out the order number.
                    if (item.Type != OperationJobType.Intake)
                    {

                        // Printed for every job type except Intake, including types other than
                        // Skip and Material.
                        PDFDocument.Add(
                            AddKeyValue(
                                "Order Number",
                                item.OrderNo,
                                40,
                                60
                                )
                            );
                    }

                    // Vehicle and carrier registrations come from the ticket, unlike the VAT and
                    // licence rows, which come from the Sender.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Vehicle Reg",
                            item.Vehicle,
                            40,
                            60
                            )
                        );

                    // Carrier registration from the ticket, shown for every direction.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Carrier Reg",
                            item.CarrierReg,
                            40,
                            60
                            )
                        );

                    // The customer's own order reference is separate from Order Number and is
                    // printed for every job type.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Cust Order No",
                            item.CustomerOrderNo,
                            40,
                            60
                            )
                        );

                    // Area printed as given.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Area",
                            item.Area,
                            40,
                            60
                            )
                        );

                    // Quantity is a string and is printed as given with no unit added.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Quantity",
                            item.Quantity,
                            40,
                            60
                            )
                        );

                    // EWC code and description are printed as two rows, unchanged.
                    PDFDocument.Add(
                        AddKeyValue(
                            "EWC Code",
                            item.EWCCode,
                            40,
                            60
                            )
                        );

                    // EWC description printed as given.
                    PDFDocument.Add(
                        AddKeyValue(
                            "EWC Description",
                            item.EWCDescription,
                            40,
                            60
                            )
                        );

                    // The same Product value is labelled either "Product" or "Waste Type",
                    // depending on IsSkipTicket rather than on Type.
                    if (item.IsSkipTicket)
                        PDFDocument.Add(
                            AddKeyValue(
                                "Product",
                                item.Product,
                                40,
                                60
                                )
                            );
                    else
                        PDFDocument.Add(
                            AddKeyValue(
                                "Waste Type",
                                item.Product,
                                40,
                                60
                                )
                            );

                    // Container printed as given.
                    PDFDocument.Add(
                            AddKeyValue(
                                "Container",
                                item.Container,
                                40,
                                60
                                )
                            );

                    // The weights are pre-formatted strings; no arithmetic links Gross, Tare and
                    // Net in this code.
                    PDFDocument.Add(
                            AddKeyValue(
                                "Gross",
                                item.GrossWeight,
                                40,
                                60
                                )
                            );

                    // Tare printed as given.
                    PDFDocument.Add(
                            AddKeyValue(
                                "Tare",
                                item.TareWeight,
                                40,
                                60
                                )
                            );
                  
                    // Net weight printed as given; it is not checked against Gross minus Tare.
                    PDFDocument.Add(
                            AddKeyValue(
                                "Net",
                                item.NetWeight,
                                40,
                                60
                                )
                            );
                    // The cash rows reuse the labels Net and Gross, which also appear on the
                    // weight rows above. Auth No is shown only when it is set.
                    if (item.PrintCashValues)
                    {
                        // Payment values are also pre-formatted strings, printed as given after
                        // the weight rows.
                        PDFDocument.Add(AddKeyValue("Net", item.PaymentNett, 40, 60));
                        // VAT amount of the payment, printed as given.
                        PDFDocument.Add(AddKeyValue("VAT", item.PaymentVatt, 40, 60));
                        // Payment gross, printed as given.
                        PDFDocument.Add(AddKeyValue("Gross", item.PaymentGross, 40, 60));
                        // Amount received, printed as given.
                        PDFDocument.Add(AddKeyValue("Received", item.PaymentReceived, 40, 60));
                        // Payment method printed as given.
                        PDFDocument.Add(AddKeyValue("Method", item.PaymentMethod, 40, 60));
                        // An empty or null authorisation number drops the row entirely instead of
                        // printing a blank value.
                        if (!string.IsNullOrEmpty(item.PaymentCreditAuthNo))
                        {
                            // Follows the payment method row when present.
                            PDFDocument.Add(AddKeyValue("Auth No", item.PaymentCreditAuthNo, 40, 60));
                        }
                    }

                    // Fixed declaration printed on every ticket whatever its type or direction.
                    string comments = "I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.";

                    // Uses textFont explicitly, so the headerFont swap has no effect on this
                    // paragraph.
                    PDFDocument.Add(AddSingleText(comments, textFont));


                    // Single column again: each label and each image added below is its own
                    // full-width row.
                    PdfPTable signatureTable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    // Same 98% width as the other tables.
                    signatureTable.WidthPercentage = 98;
                    // Single full-width column.
                    signatureTable.SetWidths(new float[] { 100f });
                    // Left alignment here applies to the driver label, the first cell added.
                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // The label takes its alignment from the table default. The default is then
                    // set to centre for the image.
                    if (item.DriverSignature != null)
                    {
                        // headerFont is back at 4 pt bold by now, because the 3 pt swap was undone
                        // inside the Direction block.
                        signatureTable.AddCell(new Phrase("Driver's Signature", this.headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The white colour argument fills any transparent parts of the signature
                        // image, so it prints on a white background.
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.DriverSignature, BaseColor.WHITE));
                    }

                    // Left alignment is restored for the label after the driver block may have
                    // centred it.
                    if (item.OperatorSignature != null)
                    {
                        // Needed because the driver block left DefaultCell centred; without it
                        // this label would print centred.
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signatureTable.AddCell(new Phrase("Operator's Signature", this.headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The operator image is centred like the driver image, and the table
                        // default stays centred after this.
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.OperatorSignature, BaseColor.WHITE));
                    }

                    // With neither signature set, the table has no cells.
                    PDFDocument.Add(signatureTable);

                    // iTextSharp ignores NewPage on an empty page, so the final call leaves no
                    // blank page.
                    PDFDocument.NewPage();

                }
            }
            
            catch (Exception ex)
            {
                // The exception is rethrown below without being logged or wrapped.
                var tempMessage = ex.Message;
                // A bare throw rethrows the same exception object with its original stack trace
                // intact.
                throw;
            }


        }

        /// <summary>
        /// Label and value row. 40 and 60 are relative widths of 98% of the page width, and the
        /// label uses headerFont as it stands at the moment of the call.
        /// </summary>
        private PdfPTable AddKeyValue(
                        string key,
                        string value,
                        float keyWidth,
                        float valueWidth)
        {
            // Worked example: with zero margins the table is 80 × 0.98 = 78.4 pt wide, so the
            // label column is 31.36 pt and the value column 47.04 pt. Side margins reduce both.
            PdfPTable ticketDetailsLine = CreateTable(new float[] { keyWidth, valueWidth }, 2f, 0f, "none");

            // Same width as the header, declaration and signature tables, so label columns line up
            // down the page.
            ticketDetailsLine.WidthPercentage = 98;
            // Called again with the same relative widths passed to CreateTable.
            ticketDetailsLine.SetWidths(new float[] { keyWidth, valueWidth });
            // Both cells of the row are left-aligned.
            ticketDetailsLine.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // The label font is read here, when the row is built, not when the page is rendered,
            // so changing headerFont later does not alter rows already added.
            ticketDetailsLine.AddCell(new Phrase(key, this.headerFont));
            // Values always use valueFont; only the label side changes size.
            ticketDetailsLine.AddCell(new Phrase(value, this.valueFont));

            // The caller adds the returned table to the document; this method adds nothing itself.
            return ticketDetailsLine;
        }


        /// <summary>
        /// Single full-width row for wrapping text, in the font passed in.
        /// </summary>
        private PdfPTable AddSingleText(
                        string value,
                        iTextSharp.text.Font font
                        )
        {
            // A single 100-unit column, so long text wraps across the full 98% width instead of
            // the 60% value column.
            PdfPTable ticketDetailsLine = CreateTable(new float[] { 100f }, 2f, 0f, "none");

            // Matches the width used by every other table.
            ticketDetailsLine.WidthPercentage = 98;
            // Single full-width column.
            ticketDetailsLine.SetWidths(new float[] { 100f });
            // The wrapped text is left-aligned.
            ticketDetailsLine.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // The font comes from the caller, unlike AddKeyValue, which reads its fonts from the
            // fields.
            ticketDetailsLine.AddCell(new Phrase(value, font));

            // As with AddKeyValue, the caller adds the returned table.
            return ticketDetailsLine;
        }


        /// <summary>
        /// Attached to the writer in the constructor. Both overrides are empty, so pages get no
        /// running header, footer or border from here.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Runs at the start of each page and does nothing.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }

            /// <summary>
            /// Runs at the end of each page and also does nothing, so nothing is stamped on
            /// finished pages.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {

            }
        }

    }
}
