/*
 * Builds a PDF of payment receipts in memory with iTextSharp. The constructor ties an A4 portrait
 * document to a MemoryStream through a writer whose page events draw a header and footer.
 * GeneratePDF then opens the document, adds one receipt block per payment, closes it and returns
 * the stream. Each receipt stacks a company block (logo, address and registration rows), a
 * label/value table of payment details, and a refund table when refunds exist. The header image is
 * fetched once and shared by every receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;

using FenbeNia.Finance.Payment;

namespace Zalronia.Reporting.Finance.Payment
{
    public class PDFPayment5 : PDFBase
    {
        /// <summary>
        /// This receipt's own writer. The page events use their writer argument.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Set by GeneratePDF and read while rendering for the logo, address and VAT number, so
        /// GeneratePDF must assign it before GenerateReportData runs.
        /// </summary>
        private CompanyInformation CompanyInfo;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;

        public PDFPayment5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes margins as left, right, top, bottom, so the arguments are reordered
            // from this constructor's order; e.g. (10, 20, 30, 40) gives left 10, right 30, top
            // 20, bottom 40.
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes the MemoryStream; when false the stream
            // stays open for the caller to read.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(
            string reportTitle, List<PaymentHelper.PaymentOut> data, CompanyInformation compInfo)
        {
            // ReportTitle and ReportDescription are reached through the PDFBase type, so they are
            // static and shared by every report instance rather than held per object.
            PDFBase.ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            this.PDFDocument.Open();

            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                this.PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }
            
            GenerateReportData(data);
        
            this.PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws ObjectDisposedException, so the
            // rewind to 0 happens only when the stream was left open; the caller then reads from
            // the start.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Renders one receipt per payment. Any exception stops rendering at that point and is
        /// rethrown to the caller.
        /// </summary>
        private void GenerateReportData(List<PaymentHelper.PaymentOut> data)
        {
            try
            {
                Font itemHeader = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                Font itemData = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                // The same Image object is added to every receipt in the loop.
                Image img = this.TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);

                // Receipts follow one another with no page break, so several can share a page. An
                // empty list yields only the trailing blank paragraph.
                foreach (var r in data)
                {
                    PdfPTable PDFCompanyTable = CreateTable(new[] {100f}, 4, 0, "none");
                    PDFCompanyTable.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    PDFCompanyTable.AddCell(img);
                    PDFCompanyTable.AddCell(new iTextSharp.text.Phrase(this.BuildCompanyAddress(CompanyInfo), itemData));

                    // Label/value rows in the 5/40/55 layout that AddDataRow fills. The first two
                    // values are fixed text, and only the VAT number comes from CompanyInfo.
                    PdfPTable PDFCompanyTable2 = CreateTable(new[] { 5f, 40f, 55f }, 4, 0, "none");
                    AddDataRow(PDFCompanyTable2, "Registered in England :", "01234567", false);
                    AddDataRow(PDFCompanyTable2, "Registered Address :", "12 Sample Road, Exampletown EX1 2AB", false);
                    AddDataRow(PDFCompanyTable2, "VAT Reg No :", CompanyInfo.VatNo, false);

                    // Places the two blocks side by side, with the empty middle cell as a gap;
                    // each nested table fills one cell.
                    PdfPTable PDFCompanyTableHideBorder = CreateTable(new[] { 50f, 5f, 45f }, 4, 0, "none");
                    PDFCompanyTableHideBorder.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    PDFCompanyTableHideBorder.AddCell(PDFCompanyTable);
                    PDFCompanyTableHideBorder.AddCell("");
                    PDFCompanyTableHideBorder.AddCell(PDFCompanyTable2);

                    this.PDFDocument.Add(PDFCompanyTableHideBorder);

                    this.PDFDocument.Add(new Paragraph(" "));
                    this.PDFDocument.Add(new Paragraph(" "));

                    PdfPTable itemTable = CreateTable(new[] { 5f, 20f, 75f }, 4, 0, "none");
                    itemTable.DefaultCell.MinimumHeight = 25;
                    
                    // With no item list, no detail rows are written and the table is still added,
                    // with no cells.
                    if (r.ItemDetails != null)
                    {
                        // Only the first item supplies the product and job date. Amount and VAT
                        // below sum across all items. If the list is empty, the item is null and
                        // product and job date are left blank.
                        PaymentHelper.ItemDetail i = r.ItemDetails.FirstOrDefault();
                        // Formatted as day/month/year with 24-hour time. If the value cannot be
                        // converted, Convert.ToDateTime throws and the exception leaves through
                        // the catch below.
                        string paymentDate = Convert.ToDateTime(r.DateCalender).ToString("dd/MM/yyyy HH:mm:ss");

                        this.AddDataRow(itemTable, "Date/Time :", paymentDate, true);
                        this.AddDataRow(itemTable, "Site/Company Name :", r.DeliveryAddressName, false);
                        this.AddDataRow(itemTable, "Site Address :", this.BuildDeliveryAddress(r), true);
                        this.AddDataRow(itemTable, "Product :", i != null ? i.ProductDescription : string.Empty, false);
                        this.AddDataRow(itemTable, "Job Date :", i != null ? i.Date : string.Empty, false);
                        this.AddDataRow(itemTable, "Ticket No :", r.TicketNo, true);
                        // A sum over an empty list is 0, so the amount then shows as zero. Nett
                        // values 10 and 2.50 give 12.50, written in the current culture's currency
                        // format.
                        this.AddDataRow(itemTable, "Amount :", string.Format("{0:C}", r.ItemDetails.Sum(x => x.Nett)), false);
                        this.AddDataRow(itemTable, "VAT Amount :", string.Format("{0:C}", r.ItemDetails.Sum(x => x.VAT)), false);
                        // Shown exactly as given, with no currency formatting, unlike the two sums
                        // above.
                        this.AddDataRow(itemTable, "Total Amount Paid :", r.Value, true);
                        this.AddDataRow(itemTable, "Payment Type :", r.Type, false);
                        this.AddDataRow(itemTable, "Credit Card Last 4 :", r.CreditCardNo, false);
                        this.AddDataRow(itemTable, "Date/Time :", r.Taken.ToString(), false);
                        this.AddDataRow(itemTable, "Taken By :", r.TakenBy, false);
                    }
                    
                    this.PDFDocument.Add(itemTable);

                    // RefundTickets must not be null: Count on a null list throws, and the catch
                    // rethrows it.
                    if (r.RefundTickets.Count > 0)
                    {
                        this.PDFDocument.Add(new Paragraph("Refunds:", itemHeader));
                        // Six equal columns hold three label/value pairs, so each refund fills
                        // exactly one row.
                        PdfPTable subReportTable = CreateTable(new[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4, 0, "none");
                        subReportTable.DefaultCell.MinimumHeight = 25;
                        subReportTable.SetWidths(new[] { 15f, 15f, 15f, 15f, 15f, 15f });

                        foreach (var refund in r.RefundTickets)
                        {
                            subReportTable.AddCell(new Phrase("Date", itemHeader));
                            subReportTable.AddCell(new Phrase(refund.DateRefunded.ToString(), itemData));
                            subReportTable.AddCell(new Phrase("Value", itemHeader));
                            subReportTable.AddCell(new Phrase(refund.Value, itemData));
                            subReportTable.AddCell(new Phrase("Auth No", itemHeader));
                            subReportTable.AddCell(new Phrase(refund.AuthNo, itemData));
                        }

                        this.PDFDocument.Add(subReportTable);
                    }
                }

                this.PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception e)
            {
                string msg = e.Message;
                // throw; rethrows the same exception with its original stack trace. GeneratePDF's
                // Close is then skipped, so the document is left open.
                throw;
            }
        }

        /// <summary>
        /// Writes one row of a three-column table: an empty cell for the narrow first column, a
        /// bold label and a normal value. On a table with a different column count the cells would
        /// not line up as one row.
        /// </summary>
        private void AddDataRow(PdfPTable table, string label, string data, bool addBlankRowAfter)
        {
            table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

            table.AddCell(new Phrase(label, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase(data, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

            // A Colspan equal to the column count makes the next cell span the whole row as a
            // blank spacer line. Resetting it to 1 is needed, or every later cell would also fill
            // a full row.
            if (addBlankRowAfter)
            {
                table.DefaultCell.Colspan = table.NumberOfColumns;
                table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.Colspan = 1;
            }
        }

        /// <summary>
        /// Joins the non-empty fields of its argument with spaces, adding a comma after the name
        /// and address lines. Name "N", Town "T" and Postcode "P" give "N, T P"; all fields empty
        /// give an empty string.
        /// </summary>
        private string BuildCompanyAddress(CompanyInformation CompanyInfo)
        {
            var lines = new List<string>();
            if (!string.IsNullOrEmpty(CompanyInfo.Name)) lines.Add(CompanyInfo.Name + ",");
            if (!string.IsNullOrEmpty(CompanyInfo.Address2)) lines.Add(CompanyInfo.Address2 + ",");
            if (!string.IsNullOrEmpty(CompanyInfo.Address3)) lines.Add(CompanyInfo.Address3 + ",");
            if (!string.IsNullOrEmpty(CompanyInfo.Town)) lines.Add(CompanyInfo.Town);
            if (!string.IsNullOrEmpty(CompanyInfo.Postcode)) lines.Add(CompanyInfo.Postcode);

            // The phone part starts with a carriage return to set it apart from the address text.
            if (!string.IsNullOrEmpty(CompanyInfo.Phone)) lines.Add("\rTel: " + CompanyInfo.Phone);
            
            return string.Join(" ", lines.ToArray());
        }

        private string BuildDeliveryAddress(PaymentHelper.PaymentOut address)
        {
            var lines = new List<string>();
            if (!string.IsNullOrEmpty(address.DeliveryAddressLine1)) lines.Add(address.DeliveryAddressLine1);
            if (!string.IsNullOrEmpty(address.DeliveryAddressLine2)) lines.Add(address.DeliveryAddressLine2);
            if (!string.IsNullOrEmpty(address.DeliveryAddressLine3)) lines.Add(address.DeliveryAddressLine3);
            if (!string.IsNullOrEmpty(address.DeliveryAddressTown)) lines.Add(address.DeliveryAddressTown);
            if (!string.IsNullOrEmpty(address.DeliveryAddressPostcode)) lines.Add(address.DeliveryAddressPostcode);

            return string.Join("\r", lines.ToArray());
        }

        /// <summary>
        /// Holds no state and calls RenderHeader and RenderFooter without an instance, so those
        /// members are static and see no fields of the receipt object.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header and footer both use the writer argument.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Fires as each page finishes, so every page, the last included, gets the footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
