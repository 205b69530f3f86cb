/*
 * Renders material job tickets as a PDF into an in-memory stream, with one block of fixed-position
 * tables per job. The constructor builds an A4 document bound to a MemoryStream through a
 * PdfWriter. GeneratePDF then opens the document, passes the job list to GenerateReportData,
 * closes the document and returns the stream. For each job, GenerateReportData builds a
 * three-column outer table whose middle column holds four borderless sub-tables in turn, fills
 * them from the job and its first job item, and adds the result to the document. Most cells carry
 * fixed minimum heights and paddings, so each value lands at a set place on the page.
 */
namespace Zalronia.Reporting.Modules.Material.Tickets
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using FenbeNia;

    /// <summary>
    /// PDFDocument, DocumentMemoryStream, CloseStream, ReportTitle and CreateTable are used here
    /// but not declared in this class, so they come through PDFBase.
    /// </summary>
    public class PDFMaterialTicket3 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; its CloseStream flag decides
        /// whether closing the document also closes the stream.
        /// </summary>
        PdfWriter pdfWrite;
        iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Helvetica 10 in black, shared by every cell except the red comment cell in the last
        /// sub-table.
        /// </summary>
        iTextSharp.text.Font FONT = FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);


        FenbeNia.CompanyInformation CompanyInfo = null;

        public PDFMaterialTicket3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, FenbeNia.CompanyInformation compInfo)
        {
            CompanyInfo = compInfo;
            // A4 page whose top margin is always 200 points, whatever paddingTop holds, while
            // paddingLeft, paddingRight and paddingBottom become the other three margins.
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, 200, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance has to run before PDFDocument.Open in GeneratePDF so that the writer
            // receives everything later added to the document.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When closeWriterOpen is true, the writer closes the MemoryStream as the document
            // closes; a closed MemoryStream still gives its bytes through ToArray but can no
            // longer be read or rewound.
            pdfWrite.CloseStream = CloseStream;
        }


        #region PUBLIC METHODS
        /// <summary>
        /// Returns the same stream that was created in the constructor. Open, fill and Close must
        /// run in that order: content is accepted only between Open and Close, and Close finishes
        /// writing the PDF into the stream. An empty data list adds nothing, and iTextSharp then
        /// fails the Close with a "document has no pages" error.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.MaterialJobHelper.MaterialJobDetails> data)
        {
            ReportTitle = reportTitle;


            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }
        #endregion PUBLIC METHODS

        #region Document creation
        /// <summary>
        /// Generates the data section of the report
        /// </summary>
        /// <param name="data">The report data</param>
        private void GenerateReportData(List<FenbeNia.MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                // Each job yields one outer table that is added to the document on its own, and
                // page flow is left to iTextSharp. Only JobItems[0] is ever read, so every job
                // needs at least one item or the indexing throws.
                foreach (FenbeNia.MaterialJobHelper.MaterialJobDetails jobDetails in data)
                {
                    // The cell variable is reused for every cell below. Every width array passed
                    // to CreateTable sums to 100, and mainTable (2/96/2) receives one row per
                    // sub-table.
                    PdfPCell cell = null;
                    // MAIN TABLE
                    PdfPTable mainTable = CreateTable(new float[] { 2f, 96f, 2f }, 4F, 0, "none");


                    // TABLE 1
                    PdfPTable t1 = CreateTable(new float[] { 34f, 33f, 33f }, 4F, 0, "none");
                    // Each non-empty address part is followed by \r and empty parts are skipped,
                    // so Name "A" and Postcode "B" with nothing else give "A\rB\r".
                    string delAddress = "";
                    if (!String.IsNullOrEmpty(jobDetails.DeliveryAddressName)) delAddress = jobDetails.DeliveryAddressName + "\r";
                    if (!String.IsNullOrEmpty(jobDetails.DeliveryAddressLine1)) delAddress += jobDetails.DeliveryAddressLine1 + "\r";
                    if (!String.IsNullOrEmpty(jobDetails.DeliveryAddressLine2)) delAddress += jobDetails.DeliveryAddressLine2 + "\r";
                    if (!String.IsNullOrEmpty(jobDetails.DeliveryAddressLine3)) delAddress += jobDetails.DeliveryAddressLine3 + "\r";
                    if (!String.IsNullOrEmpty(jobDetails.DeliveryAddressLine4)) delAddress += jobDetails.DeliveryAddressLine4 + "\r";
                    if (!String.IsNullOrEmpty(jobDetails.DeliveryAddressPostcode)) delAddress += jobDetails.DeliveryAddressPostcode + "\r";
                    // In the 34/33/33 grid this cell spans two rows of the first column. Date and
                    // ticket number complete the first row, and the notes cell, spanning two
                    // columns, completes the second row beside it.
                    cell = new PdfPCell(new Phrase(delAddress, FONT));
                    cell.Border = 0;
                    cell.Rowspan = 2;
                    cell.MinimumHeight = 120;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    t1.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.Date.ToString(), FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 35;
                    cell.PaddingLeft = 20;
                    cell.PaddingTop = 14;
                    t1.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.TicketNo, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 20;
                    cell.PaddingTop = 14;
                    t1.AddCell(cell);

                    string notes = jobDetails.Notes;
                    // Notes and the first item's product share one cell, separated by three
                    // carriage returns; a null Notes concatenates as an empty string, which leaves
                    // only the breaks before the product.
                    cell = new PdfPCell(new Phrase(notes + "\r\r\r" + jobDetails.JobItems[0].Product, FONT));
                    cell.Border = 0;
                    cell.Colspan = 2;
                    cell.PaddingLeft = 20;
                    cell.MinimumHeight = 85;
                    cell.PaddingTop = 14;
                    t1.AddCell(cell);

                    // The blank phrases fill the two narrow outer columns, so each sub-table sits
                    // alone in the 96-wide middle column and each outer row is complete with three
                    // cells.
                    mainTable.AddCell(new Phrase(" ", FONT));
                    mainTable.AddCell(t1);
                    mainTable.AddCell(new Phrase(" ", FONT));



                    // TABLE 2
                    PdfPTable t2 = CreateTable(new float[] { 12f, 13f, 25f, 12f, 38f }, 0, 0, "none");
                    // Table 2 is a 12/13/25/12/38 grid filled left to right in three rows. Row one
                    // holds product code over two columns, unit of sale, quantity and customer
                    // order number. Row two holds a blank over two columns, EWC code, SIC code and
                    // contact. Row three holds four blanks and the contact telephone.
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].ProductCode, FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 38;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Colspan = 2;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].UnitOfSale, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].Qty.ToString(), FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.CustomerOrderNo, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);

                    // Blank cells hold column positions: without them, the values that follow
                    // would shift left into the wrong columns.
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 38;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Colspan = 2;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].EwcCode, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10; ;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].SICCode, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10; ;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].Contact, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10; ;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);

                    // These four blanks push ContactTel into the fifth, 38-wide column, the same
                    // column as CustomerOrderNo and Contact above it.
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 38;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 38;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].ContactTel, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t2.AddCell(cell);

                    mainTable.AddCell(new Phrase(" ", FONT));
                    mainTable.AddCell(t2);
                    mainTable.AddCell(new Phrase(" ", FONT));



                    // TABLE 3
                    PdfPTable t3 = CreateTable(new float[] { 25f, 37f, 18f, 20f }, 0, 0, "none");
                    // Table 3 uses 25/37/18/20 columns. The tip outlet code spans two rows in the
                    // first column and the details cell spans three rows in the second. Driver and
                    // vehicle each take the last two columns of rows one and two. A single space
                    // is printed when the code is null or empty.
                    if (string.IsNullOrEmpty(jobDetails.TipOutletCode))
                        cell = new PdfPCell(new Phrase(" ", FONT));
                    else
                        cell = new PdfPCell(new Phrase(jobDetails.TipOutletCode, FONT));
                    cell.Border = 0;
                    cell.Rowspan = 2;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 20;
                    t3.AddCell(cell);

                    string details = "";
                    // The tip ticket line appears only when TipTicketNo, as text, differs from
                    // TicketNo; TicketNo "1050" with TipTicketNo 1050 gives no such line. The
                    // parts after it are each prefixed with \r, unlike the delivery address, which
                    // appends one.
                    if (jobDetails.TicketNo != jobDetails.TipTicketNo.ToString()) details = "Tip Ticket No " + jobDetails.TipTicketNo.ToString() + "\r";
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletName)) details += jobDetails.TipOutletName;
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletAddress1)) details += "\r" + jobDetails.TipOutletAddress1;
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletAddress2)) details += "\r" + jobDetails.TipOutletAddress2;
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletAddress3)) details += "\r" + jobDetails.TipOutletAddress3;
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletTown)) details += "\r" + jobDetails.TipOutletTown;
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletPostcode)) details += "\r" + jobDetails.TipOutletPostcode;
                    // Three line breaks set the licence number apart from the outlet address lines
                    // above it.
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletWasteCode)) details += "\r\r\rLICENSE NO: " + jobDetails.TipOutletWasteCode;
                    if (!String.IsNullOrEmpty(jobDetails.TipOutletLicenceIssuedBy)) details += "\rISSUED BY: " + jobDetails.TipOutletLicenceIssuedBy;
                    // If the ticket numbers match and every tip outlet field is empty, the cell
                    // reads NOT APPLICABLE instead of staying blank.
                    if (string.IsNullOrEmpty(details)) details = "NOT APPLICABLE";
                    cell = new PdfPCell(new Phrase(details, FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 112;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Rowspan = 3;
                    t3.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.Driver, FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 30;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Colspan = 2;
                    t3.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.Vehicle, FONT));
                    cell.Border = 0;
                    cell.Colspan = 2;
                    cell.MinimumHeight = 30;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 20;
                    t3.AddCell(cell);

                    // This blank takes the first column of row three, which is free once the
                    // outlet code's two-row span ends; the details cell still holds the second
                    // column, so the on-site and off-site times fall into columns three and four.
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 20;
                    t3.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].TimeOnSite, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 28;
                    t3.AddCell(cell);
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].TimeOffSite, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 28;
                    t3.AddCell(cell);



                    mainTable.AddCell(new Phrase(" ", FONT));
                    mainTable.AddCell(t3);
                    mainTable.AddCell(new Phrase(" ", FONT));




                    //// TABLE 4  
                    PdfPTable t4 = CreateTable(new float[] { 12f, 13f, 13f, 11f, 13f, 38f }, 0, 0, "black");
                    // Table 4 (12/13/13/11/13/38) opens with an empty 33-point row, in which a
                    // five-column blank plus one more blank complete the six columns.
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.Colspan = 5;
                    cell.MinimumHeight = 33;
                    t4.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    t4.AddCell(cell);

                    string pt = "No";
                    // PaymentType drives two flags: this cell shows Yes only when its value is 2,
                    // and the next only when it is 3; null or any other value gives No in both.
                    if (jobDetails.JobItems[0].PaymentType.HasValue && jobDetails.JobItems[0].PaymentType.Value == 2) pt = "Yes";
                    cell = new PdfPCell(new Phrase(pt, FONT));
                    cell.Border = 0;
                    cell.MinimumHeight = 40;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t4.AddCell(cell);

                    pt = "No";
                    if (jobDetails.JobItems[0].PaymentType.HasValue && jobDetails.JobItems[0].PaymentType.Value == 3) pt = "Yes";
                    cell = new PdfPCell(new Phrase(pt, FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t4.AddCell(cell);
                    // Amount, VAT and total print with two decimals, so 12.5 becomes 12.50, and a
                    // null leaves the cell empty; each is printed as stored, not calculated from
                    // the others.
                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].PaymentAmount.HasValue ? jobDetails.JobItems[0].PaymentAmount.Value.ToString("0.00") : "", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t4.AddCell(cell);

                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].PaymentVAT.HasValue ? jobDetails.JobItems[0].PaymentVAT.Value.ToString("0.00") : "", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t4.AddCell(cell);

                    cell = new PdfPCell(new Phrase(jobDetails.JobItems[0].PaymentTotal.HasValue ? jobDetails.JobItems[0].PaymentTotal.Value.ToString("0.00") : "", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t4.AddCell(cell);

                    // The trailing blank completes the second six-cell row in the 38-wide column.
                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    t4.AddCell(cell);



                    string comment = " ";
                    // Red font, but the text is a single space. This 150-point cell spans four
                    // columns, and the blank after it spans two to complete the final row.
                    cell = new PdfPCell(new Phrase(comment, FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.RED)));
                    cell.Border = 0;
                    cell.MinimumHeight = 150;
                    cell.Colspan = 4;
                    cell.PaddingLeft = 4;
                    cell.PaddingTop = 2;
                    t4.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", FONT));
                    cell.Border = 0;
                    cell.Colspan = 2;
                    cell.PaddingLeft = 2;
                    cell.PaddingTop = 2;
                    t4.AddCell(cell);



                    mainTable.AddCell(new Phrase(" ", FONT));
                    mainTable.AddCell(t4);
                    mainTable.AddCell(new Phrase(" ", FONT));



                    // Nothing for this job reaches the document until the finished outer table is
                    // added here in one step.
                    PDFDocument.Add(mainTable);
                }
            }
            catch (Exception ex)
            {
                string e = ex.Message;
                // A bare throw rethrows with the original stack trace, so the caller of
                // GeneratePDF sees the exception from where it arose.
                throw;
            }
        }

        /// <summary>
        /// Receives page start and end events from the writer, which attaches it in the
        /// constructor; both overrides have empty bodies, so pages get no header or footer from it.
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
        #endregion Document creation
    }
}
