/*
 * Renders skip ticket PDFs in memory as one centred card per skip job, built from nested iText
 * tables. GeneratePDF stores the sender company details, opens the document, lets
 * GenerateReportData add a card for each job in list order, then closes the document and returns
 * the stream. Each card is a single-column table whose rows are key/value tables from AddKeyValue
 * and plain text cells. A three-column outer table frames each card with empty side cells. The tip
 * outlet and weight sections appear only when the job's TypeIn is non-zero, and blank lines are
 * dropped from the address blocks.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using static FenbeNia.SkipJobHelper;
using System.IO;
using System.Drawing.Printing;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket30 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Supplies the header image and the company footer. Null until GeneratePDF sets it, and
        /// dereferenced for every job.
        /// </summary>
        CompanyInformation Sender = null;

        /// <summary>
        /// Shared Helvetica 7 pt fonts: bold for labels and headings, normal for values and body
        /// text.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        
        /// <summary>
        /// Unlike PDFSkipTicket27_Old, no page event is attached to the writer, so the only heading
        /// is each card's own first rows. The padding parameters are reordered into Document's
        /// left, right, top, bottom order.
        /// </summary>
        public PDFSkipTicket30(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, Boolean closeWriterOpen)
        {
            // Initialize the doc and define the base margin
            base.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            base.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // When false, closing the document leaves the MemoryStream open so that GeneratePDF
            // can rewind it.
            base.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = base.CloseStream;
        }

        /// <summary>
        /// The constructor gives each instance one document and one stream, so this call produces
        /// that single PDF.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            this.Sender = compInfo;

            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // Only an open stream is rewound, since seeking a closed MemoryStream throws. A closed
            // stream's bytes remain readable through ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// An exception stops rendering at the job that failed and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            try
            {
                foreach (SkipJobDetails arrItems in data)
                {
                    // Three-column frame: an empty cell, the card and another empty cell form one
                    // row, which places the card in the middle column.
                    var outputTable = CreateTable(new float[3], 5, 0, "none");
                    outputTable.SetTotalWidth(new float[] { 33, 33, 33 });

                    // pdf header
                    Image headerImg = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

                    // The card is one column at 98 percent width, so every AddCell is a full row.
                    // Rows can therefore be left out conditionally with no padding needed to
                    // complete a row.
                    PdfPTable outputTableHeaderRow2 = CreateTable(new float[] { 100 }, 0, 0, "none");
                    outputTableHeaderRow2.WidthPercentage = 98;
                    outputTableHeaderRow2.SetWidths(new float[] { 100 });
                    outputTableHeaderRow2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    outputTableHeaderRow2.AddCell(headerImg);
                    outputTableHeaderRow2.AddCell(" ");
                    outputTableHeaderRow2.AddCell(new Phrase("SKIP TICKET", headerFont));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    // Outlet lines that are null, empty or whitespace are skipped, so the joined
                    // block has no blank lines. If every line is blank, the cell is empty.
                    List<string> sList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(arrItems.OutletName))
                    {
                        sList.Add(arrItems.OutletName);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.OutletAddress1))
                    {
                        sList.Add(arrItems.OutletAddress1);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.OutletAddress2))
                    {
                        sList.Add(arrItems.OutletAddress2);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.OutletAddress3))
                    {
                        sList.Add(arrItems.OutletAddress3);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.OutletAddressPostcode))
                    {
                        sList.Add(arrItems.OutletAddressPostcode);
                    }
                    // The outlet code sits beside its label, and the filtered address block
                    // follows as a row of its own.
                    outputTableHeaderRow2.AddCell(AddKeyValue("Outlet Details: ", arrItems.OutletCode, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(string.Join("\n", sList), valueFont));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));


                    outputTableHeaderRow2.AddCell(AddKeyValue("Ticket No: ", arrItems.TicketNo, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));
                    outputTableHeaderRow2.AddCell(AddKeyValue("Type: ", arrItems.Type, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    outputTableHeaderRow2.AddCell(AddKeyValue("Customer Account: ", arrItems.AccountNo, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(arrItems.AccountName, valueFont));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    // Filtered the same way as the outlet block, over up to six delivery lines.
                    List<string> dList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(arrItems.DeliveryAddressName))
                    {
                        dList.Add(arrItems.DeliveryAddressName);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.DeliveryAddressLine1))
                    {
                        dList.Add(arrItems.DeliveryAddressLine1);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.DeliveryAddressLine2))
                    {
                        dList.Add(arrItems.DeliveryAddressLine2);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.DeliveryAddressLine3))
                    {
                        dList.Add(arrItems.DeliveryAddressLine3);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.DeliveryAddressLine4))
                    {
                        dList.Add(arrItems.DeliveryAddressLine4);
                    }
                    if (!string.IsNullOrWhiteSpace(arrItems.DeliveryAddressPostcode))
                    {
                        dList.Add(arrItems.DeliveryAddressPostcode);
                    }
                    outputTableHeaderRow2.AddCell(AddKeyValue("Site Address: ", arrItems.DelliveryAddressNo, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(string.Join("\n", dList), valueFont));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    outputTableHeaderRow2.AddCell(AddKeyValue("SIC Code: ", arrItems.SICCode, 50f, 50f));
                    // With no SIC description, no row is added and the spacer follows the code
                    // directly.
                    if (!string.IsNullOrWhiteSpace(arrItems.SICDescription))
                    {
                        outputTableHeaderRow2.AddCell(AddSingleText(arrItems.SICDescription, valueFont));
                    }
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    // A non-zero TypeIn adds the tip outlet block here; the same test adds the
                    // weight rows further down.
                    if (arrItems.TypeIn != 0)
                    {
                        List<string> tList = new List<string>();
                        if (!string.IsNullOrWhiteSpace(arrItems.TipOutletName))
                        {
                            tList.Add(arrItems.TipOutletName);
                        }
                        if (!string.IsNullOrWhiteSpace(arrItems.TipOutletAddress1))
                        {
                            tList.Add(arrItems.TipOutletAddress1);
                        }
                        if (!string.IsNullOrWhiteSpace(arrItems.TipOutletAddress2))
                        {
                            tList.Add(arrItems.TipOutletAddress2);
                        }
                        if (!string.IsNullOrWhiteSpace(arrItems.TipOutletAddress3))
                        {
                            tList.Add(arrItems.TipOutletAddress3);
                        }
                        if (!string.IsNullOrWhiteSpace(arrItems.TipOutletPostcode))
                        {
                            tList.Add(arrItems.TipOutletPostcode);
                        }
                        outputTableHeaderRow2.AddCell(AddKeyValue("Tip Outlet: ", arrItems.TipOutletCode, 50f, 50f));
                        outputTableHeaderRow2.AddCell(AddSingleText(string.Join("\n", tList), valueFont));
                        outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));
                        outputTableHeaderRow2.AddCell(AddKeyValue("Waste Code: ", arrItems.TipOutletWasteCode, 50f, 50f));
                        outputTableHeaderRow2.AddCell(AddKeyValue("Issued By: ", arrItems.TipOutletLicenceIssuedBy, 50f, 50f));
                        outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    }
                    outputTableHeaderRow2.AddCell(AddKeyValue("Vehicle Reg: ", arrItems.Vehicle, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddKeyValue("Driver: ", arrItems.Driver, 50f, 50f));

                    // An empty date prints blank. Otherwise Convert.ToDateTime parses it with the
                    // current culture, shows only the short date part, and throws FormatException
                    // on text it cannot parse, which ends the report.
                    outputTableHeaderRow2.AddCell(AddKeyValue("Date: ", !string.IsNullOrEmpty(arrItems.Date) ? Convert.ToDateTime(arrItems.Date).ToShortDateString() : "", 50f, 50f));

                    // A null result prints a blank time, and a value prints as a short time. "Time
                    // off Site" comes from TimeComplete.
                    DateTime? timeOnSite = arrItems.TimeOnSite.ToNullDateTime();
                    DateTime? timeFinish = arrItems.TimeComplete.ToNullDateTime();

                    outputTableHeaderRow2.AddCell(AddKeyValue("Time on Site: ", timeOnSite.HasValue ? timeOnSite.Value.ToShortTimeString() : "", 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddKeyValue("Time off Site: ", timeFinish.HasValue ? timeFinish.Value.ToShortTimeString() : "", 50f, 50f));

                    outputTableHeaderRow2.AddCell(AddKeyValue("Customer Order Ref: ", arrItems.CustomerOrderNo, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));


                    outputTableHeaderRow2.AddCell(AddKeyValue("Product: ", arrItems.ProductCode, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(arrItems.Product, valueFont));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));


                    // Confirmed waste type values win when present. The code and the description
                    // fall back separately, so a confirmed code with a blank confirmed description
                    // shows that code beside the unconfirmed description.
                    outputTableHeaderRow2.AddCell(AddKeyValue("Waste Type: ", !string.IsNullOrWhiteSpace(arrItems.WasteTypeConfCode) ? arrItems.WasteTypeConfCode : arrItems.WasteTypeCode, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText((!string.IsNullOrWhiteSpace(arrItems.WasteTypeConfDesc) ? arrItems.WasteTypeConfDesc : arrItems.WasteTypeDescription), valueFont));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    outputTableHeaderRow2.AddCell(AddKeyValue("EWC: ", arrItems.WasteTypeEWCCode, 50f, 50f));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));
                    if (arrItems.TypeIn != 0)
                    {
                        // When a weighbridge net weight exists, tare and gross rows appear only if
                        // set, followed by the net row; for example, tare set and gross null give
                        // Tare then Net. Without a weighbridge net weight, the net row shows
                        // TipWeight.
                        if (arrItems.WeighbridgeNetWeight.HasValue)
                        {
                            if (arrItems.WeighbridgeTareWeight.HasValue)
                            {
                                outputTableHeaderRow2.AddCell(AddKeyValue("Tare Weight: ", Convert.ToString(arrItems.WeighbridgeTareWeight), 50f, 50f));
                            }
                            if (arrItems.WeighbridgeGrossWeight.HasValue)
                            {
                                outputTableHeaderRow2.AddCell(AddKeyValue("Gross Weight: ", Convert.ToString(arrItems.WeighbridgeGrossWeight), 50f, 50f));
                            }
                            outputTableHeaderRow2.AddCell(AddKeyValue("Net Weight: ", Convert.ToString(arrItems.WeighbridgeNetWeight), 50f, 50f));
                        }
                        else
                        {

                            outputTableHeaderRow2.AddCell(AddKeyValue("Net Weight: ", Convert.ToString(arrItems.TipWeight), 50f, 50f));
                        }
                        outputTableHeaderRow2.AddCell(AddSingleText(" ", valueFont));

                    }
                    

                    // Holds a label row and an image row for each signature present. With neither
                    // signature, the table is added to the card empty.
                    PdfPTable signaturesTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                    signaturesTable.WidthPercentage = 98;
                    signaturesTable.SetWidths(new float[] { 100 });
                    signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    if (arrItems.PdfCustomerSignature != null)
                    {
                        signaturesTable.AddCell(new Phrase("Customer Signature", headerFont));
                        // DefaultCell alignment applies when a cell is added, so it switches to
                        // centre for each image. It is reset to left before the driver label,
                        // which would otherwise inherit centre from the customer image.
                        signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signaturesTable.AddCell(iTextSharp.text.Image.GetInstance(arrItems.PdfCustomerSignature, iTextSharp.text.BaseColor.RED));
                    }

                    if (arrItems.PdfDriverSignature != null)
                    {
                        signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signaturesTable.AddCell(new Phrase("Site Representative", headerFont));
                        signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signaturesTable.AddCell(iTextSharp.text.Image.GetInstance(arrItems.PdfDriverSignature, BaseColor.RED));
                    }
                    outputTableHeaderRow2.AddCell(signaturesTable);

                    outputTableHeaderRow2.AddCell(AddSingleText("Company Details:", headerFont));
                    // Sender details span three lines: name N and address parts A1, A2, A3 with
                    // postcode P print as "N A1", "A2, A3" and "P".
                    outputTableHeaderRow2.AddCell(AddSingleText(string.Format("{0} {1}\n{2}, {3}\n{4}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode),
                        textFont));
                    // A 20/80 split gives the phone number most of the row.
                    outputTableHeaderRow2.AddCell(AddKeyValue("Tel: ", Sender.Phone, 20f, 80f));
                    outputTableHeaderRow2.AddCell(AddSingleText(" ", textFont));

                    PdfPTable wasteManagementTable = CreateTable(new float[] { 100 }, 0, 0, "none");
                    wasteManagementTable.WidthPercentage = 98;
                    wasteManagementTable.SetWidths(new float[] { 100 });
                    wasteManagementTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    wasteManagementTable.AddCell(new Phrase("The waste hierachy has been considered deciding the most appropriate waste management option.", valueFont));
                    outputTableHeaderRow2.AddCell(wasteManagementTable);

                    outputTable.AddCell("");
                    outputTable.AddCell(outputTableHeaderRow2);
                    outputTable.AddCell("");
                    // Each job's card is added as one outer table, with no forced page break
                    // between jobs.
                    PDFDocument.Add(outputTable);
                }
            }
            catch (Exception Ex)
            {
                // A bare throw rethrows the same exception with its original stack trace.
                string check = Ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Builds a two-column table with the key in bold and the value in normal type, split by
        /// the given relative widths: 50 and 50 give equal halves, 20 and 80 suit a short label.
        /// The result is added to the card as a single cell, so each pair takes one full row.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable retVal = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            retVal.WidthPercentage = 98;
            retVal.SetWidths(new float[] { keyWidth, valueWidth });
            retVal.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            retVal.AddCell(new Phrase(key, headerFont));
            retVal.AddCell(new Phrase(value, valueFont));
            return retVal;
        }
    }
}
