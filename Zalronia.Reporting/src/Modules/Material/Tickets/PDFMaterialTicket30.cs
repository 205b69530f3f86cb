/*
 * Produces a PDF of combined conveyance and waste transfer notes in a memory stream, one note for
 * each job record. The constructor binds a writer to a new MemoryStream and attaches the itsEvents
 * page handler. GeneratePDF stores the title and the sender's company details, opens the document,
 * has GenerateReportData add every record and closes it. GenerateReportData reads Sender, so
 * GeneratePDF must set it first. Each note is a single-column table whose rows are mostly nested
 * label/value tables built by AddKeyValue, and each note sits in the middle column of an outer
 * three-column table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket30 : PDFBase
    {
        /// <summary>
        /// Each instance holds the writer of its own document.
        /// </summary>
        iTextSharp.text.pdf.PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Stays null until GeneratePDF assigns it. GenerateReportData reads the logo URL, name,
        /// address and phone from it for every record.
        /// </summary>
        FenbeNia.CompanyInformation Sender = null;
        /// <summary>
        /// Labels use the bold font and values use the normal one. textFont has the same settings
        /// as valueFont and is used for the company details.
        /// </summary>
        Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        public PDFMaterialTicket30(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, while the parameters arrive
            // as left, top, right, bottom, so the middle two are swapped.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The writer calls this handler at the start and end of each page. Its overrides are
            // empty, so it adds nothing to the pages.
            pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes the memory stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }



        /// <summary>
        /// Returns the same stream the constructor created. The document is closed before
        /// returning, so each instance produces a single PDF.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data, FenbeNia.CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            Sender = compInfo;
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // A closed MemoryStream throws if its Position is set, so the stream is rewound only
            // when it was left open for the caller to read.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }


            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {
            // Any exception while building the rows is passed on to the caller.
            try
            {
                // No NewPage call is made between records, so the notes follow one another and
                // break across pages wherever the tables run out of room.
                foreach (MaterialJobHelper.MaterialJobDetails List in data)
                {

                    // Outer three-column table: the two empty outer cells added at the end flank
                    // mainHeader, which sits in the middle column.
                    PdfPTable tableMain = CreateTable(new float[3], 5, 0, "none");
                    tableMain.SetTotalWidth(new float[] { 33, 33, 33 });
                    // The header logo is loaded again for every record.
                    Image CompanyLogo = TransalateImageUrlToImage(Sender.ImgHeaderUrl);


                    // A single column means each AddCell call stacks a new full-width row. The
                    // single-space cells act as blank spacer rows between sections.
                    PdfPTable mainHeader = CreateTable(new float[] { 100 }, 0, 0, "none");
                    mainHeader.WidthPercentage = 98;
                    mainHeader.SetWidths(new float[] { 100 });

                    mainHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    mainHeader.AddCell(CompanyLogo);

                    mainHeader.AddCell(" ");
                    mainHeader.AddCell(new Phrase("COMBINED CONVEYANCE NOTE\n& WASTE TRANSFER NOTE", headerFont));
                    mainHeader.AddCell(AddSingleText(" ", valueFont));


                    // Only non-empty parts are appended, each followed by a newline, so missing
                    // lines close up instead of leaving gaps. Example: with OutletAddress2 empty,
                    // the block reads name, address 1, address 3 and postcode.
                    StringBuilder OutletDetails = new StringBuilder();

                    if (!String.IsNullOrEmpty(List.OutletName)) { OutletDetails.Append(List.OutletName + "\n"); }
                    if (!String.IsNullOrEmpty(List.OutletAddress1)) { OutletDetails.Append(List.OutletAddress1 + "\n"); }
                    if (!String.IsNullOrEmpty(List.OutletAddress2)) { OutletDetails.Append(List.OutletAddress2 + "\n"); }
                    if (!String.IsNullOrEmpty(List.OutletAddress3)) { OutletDetails.Append(List.OutletAddress3 + "\n"); }
                    if (!String.IsNullOrEmpty(List.OutletPostCode)) { OutletDetails.Append(List.OutletPostCode + "\n"); }

                    mainHeader.AddCell(AddKeyValue("Outlet Details: ", List.OutletCode, 50, 50));
                    mainHeader.AddCell(AddSingleText(OutletDetails.ToString(), valueFont));

                    mainHeader.AddCell(AddSingleText(" ", valueFont));
                    mainHeader.AddCell(AddKeyValue("Waste Code: ", List.TipOutletWasteCode, 50, 50));
                    mainHeader.AddCell(AddKeyValue("Issued By: ", List.TipOutletLicenceIssuedBy, 50, 50));
                    mainHeader.AddCell(AddSingleText(" ", valueFont));
                    mainHeader.AddCell(AddKeyValue("Ticket No: ", List.TicketNo, 50, 50));
                    mainHeader.AddCell(AddSingleText(" ", valueFont));
                    mainHeader.AddCell(AddKeyValue("Customer Account: ", List.AccountNo, 50, 50));
                    mainHeader.AddCell(AddSingleText(List.AccountName, valueFont));
                    mainHeader.AddCell(AddSingleText(" ", valueFont));

                    StringBuilder TipOriginAddress = new StringBuilder();
                    if (!String.IsNullOrEmpty(List.DeliveryAddressName)) { TipOriginAddress.Append(List.DeliveryAddressName + "\n"); }
                    if (!String.IsNullOrEmpty(List.DeliveryAddressLine1)) { TipOriginAddress.Append(List.DeliveryAddressLine1 + "\n"); }
                    if (!String.IsNullOrEmpty(List.DeliveryAddressLine2)) { TipOriginAddress.Append(List.DeliveryAddressLine2 + "\n"); }
                    if (!String.IsNullOrEmpty(List.DeliveryAddressLine3)) { TipOriginAddress.Append(List.DeliveryAddressLine3 + "\n"); }
                    if (!String.IsNullOrEmpty(List.DeliveryAddressLine4)) { TipOriginAddress.Append(List.DeliveryAddressLine4 + "\n"); }
                    // The postcode is appended without a trailing newline, unlike the outlet and
                    // haulier blocks.
                    if (!String.IsNullOrEmpty(List.DeliveryAddressPostcode)) { TipOriginAddress.Append(List.DeliveryAddressPostcode); }

                    mainHeader.AddCell(AddKeyValue("Tip / Origin Address: ", List.DelliveryAddressNo, 50, 50));
                    mainHeader.AddCell(AddSingleText(TipOriginAddress.ToString(), valueFont));

                    mainHeader.AddCell(AddSingleText(" ", valueFont));
                    // Only the first job item supplies the SIC code. A null or empty item list
                    // prints a blank code and skips the description row.
                    var firstItem = List.JobItems != null ? List.JobItems.FirstOrDefault() : null;
                    mainHeader.AddCell(AddKeyValue("SIC Code: ", firstItem != null ? firstItem.SICCode : "", 50, 50));
                    // The description row is added only when there is text, so the number of rows
                    // in the note varies.
                    if (firstItem != null && !String.IsNullOrEmpty(firstItem.SICCodeDescription))
                    {
                        mainHeader.AddCell(AddSingleText(firstItem.SICCodeDescription, valueFont));
                    }

                    mainHeader.AddCell(AddSingleText(" ", valueFont));


                    mainHeader.AddCell(AddKeyValue("Vehicle Reg: ", List.Vehicle, 50, 50));
                    mainHeader.AddCell(AddKeyValue("Driver: ", List.Driver, 50, 50));

                    StringBuilder HaulierDetails = new StringBuilder();
                    if (!String.IsNullOrEmpty(List.Haulier)) { HaulierDetails.Append(List.Haulier + "\n"); }
                    if (!String.IsNullOrEmpty(List.HaulierAddLn1)) { HaulierDetails.Append(List.HaulierAddLn1 + "\n"); }
                    if (!String.IsNullOrEmpty(List.HaulierAddLn2)) { HaulierDetails.Append(List.HaulierAddLn2 + "\n"); }
                    if (!String.IsNullOrEmpty(List.HaulierAddLn3)) { HaulierDetails.Append(List.HaulierAddLn3 + "\n"); }
                    if (!String.IsNullOrEmpty(List.HaulierPostcode)) { HaulierDetails.Append(List.HaulierPostcode + "\n"); }

                    mainHeader.AddCell(AddKeyValue("Haulier: ", List.HaulierCode, 50, 50));
                    mainHeader.AddCell(AddSingleText(HaulierDetails.ToString(), valueFont));
                    mainHeader.AddCell(AddSingleText(" ", valueFont));
                    mainHeader.AddCell(AddKeyValue("Waste Carrier ID: ", List.SupplierLicense, 50, 50));
                    mainHeader.AddCell(AddKeyValue("Incoming Ref No: ", List.HaulierRef, 50, 50));
                    mainHeader.AddCell(AddKeyValue("Site Name: ", List.OutletName, 50, 50));

                    // An empty date prints blank. A non-empty value that cannot be parsed throws
                    // FormatException, which the outer catch passes on to the caller.
                    mainHeader.AddCell(AddKeyValue("Date: ", !String.IsNullOrEmpty(List.Date) ? Convert.ToDateTime(List.Date).ToShortDateString() : "", 50, 50));

                    // An exact, case-sensitive match on "IN" takes the delivery time. Any other
                    // value, including null, takes the collection time.
                    if (List.TrafficDirection == "IN")
                    {
                        mainHeader.AddCell(AddKeyValue("Time on Site: ", !String.IsNullOrEmpty(List.TimeDelivered) ? Convert.ToDateTime(List.TimeDelivered).ToShortTimeString() : "", 50, 50));
                    }
                    else
                    {
                        mainHeader.AddCell(AddKeyValue("Time on Site: ", !String.IsNullOrEmpty(List.TimeCollected) ? Convert.ToDateTime(List.TimeCollected).ToShortTimeString() : "", 50, 50));
                    }

                    mainHeader.AddCell(AddKeyValue("Time off Site: ", !String.IsNullOrEmpty(List.TimeCompleted) ? Convert.ToDateTime(List.TimeCompleted).ToShortTimeString() : "", 50, 50));
                    mainHeader.AddCell(AddKeyValue("Customer Order Ref: ", List.OrderCustOrderNo, 50, 50));
                    mainHeader.AddCell(AddSingleText(" ", valueFont));
                    // Each job item adds its own block of rows: product code and name, EWC code, a
                    // fixed "LOAD" unit of sale and the quantity.
                    if (List.JobItems != null && List.JobItems.Count > 0)
                    {
                        foreach (var item in List.JobItems)
                        {
                            mainHeader.AddCell(AddKeyValue("Product: ", item.ProductCode, 50, 50));
                            mainHeader.AddCell(AddSingleText(item.Product, valueFont));
                            mainHeader.AddCell(AddSingleText(" ", valueFont));
                            mainHeader.AddCell(AddKeyValue("EWC: ", item.EwcCode, 50, 50));
                            mainHeader.AddCell(AddSingleText(" ", valueFont));
                            mainHeader.AddCell(AddKeyValue("Unit Of Sale: ", "LOAD", 50, 50));
                            mainHeader.AddCell(AddKeyValue("Qty: ", item.Qty.ToString(), 50, 50));
                            mainHeader.AddCell(AddSingleText(" ", valueFont));
                        }
                    }

                    // Signatures go in a nested single-column table so they can change the default
                    // alignment without affecting mainHeader.
                    PdfPTable footer = CreateTable(new float[] { 100 }, 4, 0, "none");
                    footer.WidthPercentage = 98;
                    footer.SetWidths(new float[] { 100 });
                    footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                  



                    // Each signature block, a heading plus an image, appears only when its value
                    // is not null, so the footer can hold zero, one or two blocks.
                    if (List.PdfFromCustomerSignature != null)
                    {
                        footer.AddCell(new Phrase("Customer Signature", headerFont));
                        
                        // DefaultCell alignment applies to cells added after it is set. It is
                        // switched to centre here for the image and back to left before the next
                        // heading.
                        footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        footer.AddCell(Image.GetInstance(List.PdfFromCustomerSignature, BaseColor.RED));
                    }

                    if (List.PdfFromDriverSignature != null)
                    {
                        // The customer block may have left the default alignment centred, so it is
                        // reset to left here for this heading.
                        footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        footer.AddCell(new Phrase("Site Representative", headerFont));

                        footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        footer.AddCell(Image.GetInstance(List.PdfFromDriverSignature, BaseColor.RED));
                    }

                    mainHeader.AddCell(footer);


                    mainHeader.AddCell(AddSingleText("Company Details:", headerFont));
                    // The format lays the details out as name and address 1 on one line, address 2
                    // and address 3 on the next, then the postcode.
                    mainHeader.AddCell(AddSingleText(string.Format("{0} {1}\n {2}, {3}\n{4}", Sender.Name,Sender.Address1,Sender.Address2,Sender.Address3,Sender.Postcode), textFont));
                    // Widths 20:80 make the "Tel:" label narrower than in the other rows, which
                    // use 50:50.
                    mainHeader.AddCell(AddKeyValue("Tel: ", Sender.Phone, 20, 80));
                    mainHeader.AddCell(AddSingleText(" ", textFont));

                    PdfPTable footer2 = CreateTable(new float[] { 100 }, 0, 0, "none");
                    footer2.WidthPercentage = 98;
                    footer2.SetWidths(new float[] { 100 });
                    footer2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    footer2.AddCell(new Phrase("The waste hierachy has been considered deciding the most appropriate waste management option.", valueFont));

                    mainHeader.AddCell(footer2);


                    // The outer cells stay empty, so the note's width comes from the middle
                    // column.
                    tableMain.AddCell("");
                    tableMain.AddCell(mainHeader);
                    tableMain.AddCell("");
                    PDFDocument.Add(tableMain);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw;
            }
        }


        /// <summary>
        /// Builds one label/value row as a nested two-column table at 98% width. Widths are
        /// relative: 50,50 splits the row in half, while 20,80 gives the label a fifth. The label
        /// uses the bold font and the value uses the normal font.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable tableSingle = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            tableSingle.WidthPercentage = 98;
            tableSingle.SetWidths(new float[] { keyWidth, valueWidth });
            tableSingle.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableSingle.AddCell(new Phrase(key, headerFont));
            tableSingle.AddCell(new Phrase(value,valueFont));
            return tableSingle;
        }

        /// <summary>
        /// Page event handler whose header and footer overrides are empty. Drawing code added to
        /// them would run on every page of every note.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            #region Header
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }
            #endregion
            #region Footer
            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }
            #endregion
        }
    }

}
