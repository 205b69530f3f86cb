/*
 * Builds a one-page A4 waste-transfer ticket for a single transaction as a PDF held in memory. The
 * constructor binds a writer to the document and stream. GeneratePDF stores the company record,
 * opens the document, lets GenerateReportData lay out the content and closes it.
 * GenerateReportData stacks every row in one single-column table: key/value pairs from
 * AddKeyValue, address blocks, one group per ticket line, the optional signatures and the company
 * footer. That table sits in the middle of three equal columns. Its page-event handlers are empty,
 * so this class draws no per-page header or footer.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using static FenbeNia.Transactions.TransactionPrintHelper;

namespace Zalronia.Reporting.Modules.Material
{
    public class PDFBatchTicketTran30 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Null until GeneratePDF sets it; GenerateReportData reads it for the logo URL and the
        /// company footer, so it must be set before that call.
        /// </summary>
        private CompanyInformation Sender = null;
        /// <summary>
        /// All three fonts are 7pt Helvetica; only headerFont is bold, and it is used for labels,
        /// the title and the signature captions.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        public PDFBatchTicketTran30(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Set up report PDF, and memorystream
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler's overrides are empty, so page starts and ends add nothing to the
            // ticket.
            pdfWrite.PageEvent = new itsEvents();

            // specify if PDFWriter should close stream after finished
            CloseStream = closeWriterOpen;
            // With CloseStream true, PDFDocument.Close also closes DocumentMemoryStream, so the
            // caller gets a closed stream whose bytes are still readable through ToArray.
            pdfWrite.CloseStream = CloseStream;
        }


        public MemoryStream GeneratePDF(string reportTitle, TransactionOut data, CompanyInformation compInfo)
        {
            // Store report title for later
            ReportTitle = reportTitle;
            // Stored before GenerateReportData runs, because that method dereferences Sender with
            // no null check.
            Sender = compInfo;
            //Open Document Object
            PDFDocument.Open();

            // pring report data
            GenerateReportData(data);

            //Close Document Object
            PDFDocument.Close();


            // if not told to close stream, set position to begining
            if (CloseStream == false)
            {
                // Rewinds so the caller can read from the first byte; a closed stream does not
                // allow Position to be set, hence the check.
                DocumentMemoryStream.Position = 0;
            }

            // return memory stream for displaying to web user
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception in the layout is caught, and its message is written into the already-open
        /// document instead. The call therefore still returns a PDF, holding an error line in place
        /// of the ticket.
        /// </summary>
        private void GenerateReportData(TransactionOut item)
        {
            try
            {
                

                //Add a Table for information
                PdfPTable mainTable = PDFBase.CreateTable(new float[3], 5f, 0, "none");
                // Three equal relative widths place topCell, added as the middle cell, in the
                // central third, with empty cells on either side.
                mainTable.SetTotalWidth(new float[]{ 33f, 33f, 33f });


                // A null Sender throws here, which sends control to the catch block and its error
                // text.
                iTextSharp.text.Image logo = TransalateImageUrlToImage(Sender.ImgHeaderUrl);


                PdfPTable topCell = PDFBase.CreateTable(new float[]{
                    100f}, 0, 0, "none");

                topCell.WidthPercentage = 98f;
                topCell.SetWidths(new float[] { 100f });
                topCell.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // The header runs down one column: logo, a blank cell, the two-line title, and
                // another blank spacer.
                topCell.AddCell(logo);
                topCell.AddCell(" ");
                topCell.AddCell(new iTextSharp.text.Phrase("COMBINED CONVEYANCE NOTE\n& WASTE TRANSFER NOTE", headerFont));
                topCell.AddCell(AddSingleText(" ", valueFont));


                StringBuilder outletAddItem = new StringBuilder();
                if (!String.IsNullOrEmpty(item.TicketItem.OutletName))
                {
                    outletAddItem.Append(item.TicketItem.OutletName + "\n");
                }
                if (!String.IsNullOrEmpty(item.TicketItem.OutletAddressLine1))
                {
                    outletAddItem.Append(item.TicketItem.OutletAddressLine1 + "\n");
                }
                if (!String.IsNullOrEmpty(item.TicketItem.OutletAddressLine2))
                {
                    outletAddItem.Append(item.TicketItem.OutletAddressLine2 + "\n");
                }
                if (!String.IsNullOrEmpty(item.TicketItem.OutletAddressLine3))
                {
                    outletAddItem.Append(item.TicketItem.OutletAddressLine3 + "\n");
                }
                if (!String.IsNullOrEmpty(item.TicketItem.OutletPostcode))
                {
                    outletAddItem.Append(item.TicketItem.OutletPostcode + "\n");
                }

                // Outlet code goes beside the label, and the built address goes in the cell below
                // it; 50/50 splits each key/value row into equal halves.
                topCell.AddCell(AddKeyValue("Outlet Details: ", item.TicketItem.OutletCode, 50, 50));
                topCell.AddCell(AddSingleText(outletAddItem.ToString(), valueFont));
                topCell.AddCell(AddSingleText(" ", valueFont));

                topCell.AddCell(AddKeyValue("Waste Code: ", item.TipOutletWasteLicense, 50, 50));
                topCell.AddCell(AddKeyValue("Issued By: ", item.TipOutletLicenseIssuedBy, 50, 50));
                topCell.AddCell(AddSingleText(" ", valueFont));

                topCell.AddCell(AddKeyValue("Ticket No: ", item.TicketNo, 50, 50));
                topCell.AddCell(AddSingleText(" ", valueFont));

                topCell.AddCell(AddKeyValue("Customer Account: ", item.AccountNo, 50, 50));
                topCell.AddCell(AddSingleText(item.AccountName, valueFont));
                topCell.AddCell(AddSingleText(" ", valueFont));


                // Built the same way as the outlet block, except the postcode gets no trailing
                // newline.
                StringBuilder custAddItem = new StringBuilder();
                if (!String.IsNullOrEmpty(item.CustomerAddressName))
                {
                    custAddItem.Append(item.CustomerAddressName + "\n");
                }
                if (!String.IsNullOrEmpty(item.CustomerAddressLine1))
                {
                    custAddItem.Append(item.CustomerAddressLine1 + "\n");
                }
                if (!String.IsNullOrEmpty(item.CustomerAddressLine2))
                {
                    custAddItem.Append(item.CustomerAddressLine2 + "\n");
                }
                if (!String.IsNullOrEmpty(item.CustomerAddressLine3))
                {
                    custAddItem.Append(item.CustomerAddressLine3 + "\n");
                }
                if (!String.IsNullOrEmpty(item.CustomerAddressLine4))
                {
                    custAddItem.Append(item.CustomerAddressLine4 + "\n");
                }
                if (!String.IsNullOrEmpty(item.CustomerPostcode))
                {
                    custAddItem.Append(item.CustomerPostcode);
                }

                // The address number goes beside the label, and the assembled customer address
                // goes underneath it.
                topCell.AddCell(AddKeyValue("Tip / Origin Address: ", item.CustomerAddressNo, 50, 50));
                topCell.AddCell(AddSingleText(custAddItem.ToString() ,valueFont));
                topCell.AddCell(AddSingleText(" ", valueFont));

                topCell.AddCell(AddKeyValue("SIC Code: ", item.SicCode, 50, 50));
                // The description row appears only when there is text, so the number of rows in
                // this section varies.
                if (!String.IsNullOrEmpty(item.SicCodeDesc))
                {
                    topCell.AddCell(AddSingleText(item.SicCodeDesc, valueFont));
                }

                topCell.AddCell(AddSingleText(" ", valueFont));

                topCell.AddCell(AddKeyValue("Vehicle Reg: ", item.VehicleReg, 50, 50));
                topCell.AddCell(AddKeyValue("Driver: ", item.Driver, 50, 50));


                StringBuilder haulAddItem = new StringBuilder();
                if (!String.IsNullOrEmpty(item.HaulierName))
                {
                    haulAddItem.Append(item.HaulierName + "\n");
                }
                if (!String.IsNullOrEmpty(item.HaulierAddressLine1))
                {
                    haulAddItem.Append(item.HaulierAddressLine1 + "\n");
                }
                if (!String.IsNullOrEmpty(item.HaulierAddressLine2))
                {
                    haulAddItem.Append(item.HaulierAddressLine2 + "\n");
                }
                if (!String.IsNullOrEmpty(item.HaulierAddressLine3))
                {
                    haulAddItem.Append(item.HaulierAddressLine3 + "\n");
                }
                if (!String.IsNullOrEmpty(item.HaulierPostcode))
                {
                    haulAddItem.Append(item.HaulierPostcode + "\n");
                }

                topCell.AddCell(AddKeyValue("Haulier: ", item.HaulierCode, 50, 50));
                topCell.AddCell(AddSingleText(haulAddItem.ToString(), valueFont));
                topCell.AddCell(AddSingleText(" ", valueFont));

                topCell.AddCell(AddKeyValue("Waste Carrier ID: ", item.HaulierLicense, 50, 50));
                topCell.AddCell(AddKeyValue("Incoming Ref No: ", item.HaulierRef, 50, 50));

                // Reuses the outlet name shown at the top.
                topCell.AddCell(AddKeyValue("Site Name: ", item.TicketItem.OutletName, 50, 50));

                topCell.AddCell(AddKeyValue("Date: ", item.Date, 50, 50));

                topCell.AddCell(AddKeyValue("Time on Site: ", item.TimeOnSite, 50, 50));

                topCell.AddCell(AddKeyValue("Time off Site: ", item.TimeOffSite, 50, 50));

                topCell.AddCell(AddKeyValue("Customer Order Ref: ", item.OrderCustOrderNo, 50, 50));

                topCell.AddCell(AddSingleText(" ", valueFont));


                // Null or empty TicketItems yields no product rows; each item adds product,
                // description, EWC, a fixed "LOAD" unit of sale and quantity, separated by blank
                // spacer cells.
                if (item.TicketItems != null && item.TicketItems.Count > 0)
                {
                    foreach (TransactionItemOut ticket in item.TicketItems)
                    {
                        topCell.AddCell(AddKeyValue("Product: ", ticket.ProductCode, 50, 50));
                        topCell.AddCell(AddSingleText(ticket.ProductDesc, valueFont));
                        topCell.AddCell(AddSingleText(" ", valueFont));
                        topCell.AddCell(AddKeyValue("EWC: ", ticket.EwcCode, 50, 50));
                        topCell.AddCell(AddSingleText(" ", valueFont));
                        topCell.AddCell(AddKeyValue("Unit Of Sale: ","LOAD", 50, 50));
                        topCell.AddCell(AddKeyValue("Qty: ", ticket.QuantityString, 50, 50));

                        topCell.AddCell(AddSingleText(" ", valueFont));
                    }
                }

                PdfPTable customerSignature = PDFBase.CreateTable(new float[]{100f}, 4f, 0, "none");
                customerSignature.WidthPercentage = 98f;
                customerSignature.SetWidths(new float[] { 100f });
                customerSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // Each signature block is added only when its data is non-null; if both are
                // missing, an empty table is still nested below.
                if (item.FromOtherSignature != null)
                {
                    customerSignature.AddCell(new iTextSharp.text.Phrase("Customer Signature", headerFont));
                    // PdfPTable copies DefaultCell settings into each cell when it is added, so
                    // the caption stays left-aligned and only the image that follows is centered.
                    customerSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    customerSignature.AddCell(Image.GetInstance(item.FromOtherSignature, BaseColor.RED));
                }
                    
                if (item.FromEmployeeSignature != null)
                {
                    // Reset to left because the previous block may have left the default centered.
                    customerSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    customerSignature.AddCell(new iTextSharp.text.Phrase("Site Representative", headerFont));
                    customerSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    customerSignature.AddCell(Image.GetInstance(item.FromEmployeeSignature, BaseColor.RED));
                }

                topCell.AddCell(customerSignature);

                topCell.AddCell(AddSingleText("Company Details:", headerFont));
                // Produces three lines. For example, fields N, A1, A2, A3 and P give "N A1", " A2,
                // A3" and "P"; a null field is written as empty text.
                topCell.AddCell(AddSingleText(string.Format("{0} {1}\n {2}, {3}\n{4}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode), textFont));
                // Uses a 20/80 split, so the label takes one fifth of the row.
                topCell.AddCell(AddKeyValue("Tel: ", Sender.Phone, 20, 80));
                topCell.AddCell(AddSingleText(" ", textFont));

                PdfPTable EnvPolicyStatement = PDFBase.CreateTable(new float[1]
                                        {
                        100f
                                        }, 0, 0, "none");
                EnvPolicyStatement.WidthPercentage = 98f;
                EnvPolicyStatement.SetWidths(new float[]
                {
                100f
                });
                EnvPolicyStatement.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                EnvPolicyStatement.AddCell(new iTextSharp.text.Phrase("The waste hierachy has been considered deciding the most appropriate waste management option.", valueFont));


                topCell.AddCell(EnvPolicyStatement);


                // The empty outer cells pad topCell into the middle column; the whole ticket
                // reaches the document only through the single Add below.
                mainTable.AddCell("");
                mainTable.AddCell(topCell);
                mainTable.AddCell("");

                PDFDocument.Add(mainTable);



            }
            catch (System.Exception e)
            {
                // The exception message is appended to the fixed text and shown in the PDF.
                string u = e.Message;
                PDFDocument.Add(new Phrase("An error occurred please contact support.\n\n" + u));
            }
        }

        /// <summary>
        /// Returns a two-column nested table; the widths are relative, so 50/50 gives halves and
        /// 20/80 gives one to four. Key and value take the bold and normal fonts respectively.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value,float keyWidth, float valueWidth)
        {
            PdfPTable inner = PDFBase.CreateTable(new float[]{keyWidth, valueWidth}, 2, 0, "none");


            inner.WidthPercentage = 98f;
            inner.SetWidths(new float[]{
                                      keyWidth, valueWidth
                                    });
            inner.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            inner.AddCell(new Phrase(key, headerFont));
            inner.AddCell(new Phrase(value, valueFont));

            return inner;
        }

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
