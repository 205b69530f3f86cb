/*
 * Builds an A4 PDF of skip job tickets in memory with iTextSharp, one ticket block per
 * SkipJobDetails item. The constructor creates the Document, the MemoryStream and the PdfWriter
 * that links them, and attaches a page event handler that draws a header and footer on each page.
 * GeneratePDF stores the title and company details, opens the document, lets GenerateReportData
 * add each ticket's tables in order, then closes the document and returns the stream. The company
 * details must be set before the loop runs, because the ticket image and the footer text are read
 * from them.
 */
using System;
using System.Collections.Generic;
using FenbeNia;
using static FenbeNia.SkipJobHelper;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket20 : PDFBase
    {
        /* Description
           This class use iText 
           Document and write objects
           Basic Objects of iText
           1. Document Object
           2. Writer Object
           3. Paragraph
         */

        private PdfWriter pdfWrite;

        BaseColor textColor = BaseColor.BLACK;

        #region prop
        /// <summary>
        /// The margins arrive as left, top, right, bottom, but the iText Document constructor takes
        /// left, right, top, bottom, so they are passed in that reordered sequence. Passing true
        /// for closeWriterOpen makes the writer close the stream when the document closes.
        /// </summary>
        public PDFSkipTicket20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // pdfWrite belongs to this instance. The page events use the writer they are given.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // iText calls this handler as each page starts and ends, so every page, including
            // pages added by overflow, gets the header and footer.
            pdfWrite.PageEvent = new itsEvents();

            // if u want to keep the stream open then the parameter should be false
            CloseStream = closeWriterOpen;
            // With true, Document.Close also closes DocumentMemoryStream, and the caller gets back
            // a closed stream.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Null until GeneratePDF runs; GenerateReportData dereferences it for the ticket image and
        /// the footer, so compInfo must not be null.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        #endregion

        /// <summary>
        /// Returns the same MemoryStream created in the constructor. With an empty list nothing is
        /// added between Open and Close, and iText treats a document with no pages as an error on
        /// Close; a null list fails in the foreach.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;

            CompanyInfo = compInfo;
           
            // Title and company details are assigned first so they are in place before any page is
            // started and any ticket content is written.
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // A closed stream cannot be repositioned, so the rewind is done only when the stream
            // was kept open; it lets the caller read the PDF from the first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds each ticket straight to the open document with no forced page break between them,
        /// so tickets follow one another and iText starts new pages when content overflows.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            // Loaded once and reused in the header row of every ticket.
            Image imgSkipTicket = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
            Font fBody = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            foreach (SkipJobDetails dr in data)
            {
                PDFDocument.Add(new Paragraph(" "));

                // Header row of four equal columns: type, order number, ticket number, and the
                // company ticket image in the last cell.
                PdfPTable tblheader = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblheader.SetWidths(new float[] { 20, 20, 20, 20 });
                tblheader.AddCell(new Phrase("Type: " + dr.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                tblheader.AddCell(new Phrase("Order No: " + dr.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                tblheader.AddCell(new Phrase("Ticket No: " + dr.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                tblheader.AddCell(imgSkipTicket);

                PDFDocument.Add(tblheader);

                // main table ...............
                PdfPTable tblMainData = CreateTable(new float[] { 100 }, 4, 0.3F, "black");
                // DefaultCell settings are copied into each cell when it is added, so this 30
                // point minimum applies only to the rows added before the height is changed
                // further down.
                tblMainData.DefaultCell.MinimumHeight = 30f;
                tblMainData.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;

                PDFDocument.Add(new Paragraph(" "));

                // first cell data
                PdfPTable tblSkipInfo1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblSkipInfo1.SetWidths(new float[] { 20, 20, 20, 20 });
                tblSkipInfo1.AddCell(new Phrase("Cash Sale: " + (dr.CashSale ? "Yes" : "No"), fBody));
                tblSkipInfo1.AddCell(new Phrase("Date: " + dr.Date, fBody));
                // Three cases: a product exchange whose TempPEProduct equals the literal
                // "getfromproddesc" shows dr.Product; any other exchange shows, for example,
                // TempPEProduct "A" and ProductCode "B" as "Product: A for B"; a null or false
                // flag shows only ProductCode.
                if (dr.IsProductExchange.HasValue && dr.IsProductExchange.Value)
                {
                    if (dr.TempPEProduct == "getfromproddesc")
                    {
                        tblSkipInfo1.AddCell(new Phrase("Product: " + dr.Product, fBody));
                    }
                    else
                    {
                        tblSkipInfo1.AddCell(new Phrase("Product: " + dr.TempPEProduct + " for " + dr.ProductCode, fBody));
                    }
                }
                else
                {
                    tblSkipInfo1.AddCell(new Phrase("Product: " + dr.ProductCode, fBody));
                }
                tblSkipInfo1.AddCell(new Phrase("Customer Order No: " + dr.CustomerOrderNo, fBody));

                tblMainData.AddCell(tblSkipInfo1);
                // !end first cell

                // second cell data
                PdfPTable tblSkipInfo2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblSkipInfo2.SetWidths(new float[] { 20, 20, 20, 20 });
                tblSkipInfo2.AddCell(new Phrase("Time On Site: " + dr.TimeOnSite, fBody));
                tblSkipInfo2.AddCell(new Phrase("Time Start: " + dr.TimeStart, fBody));
                tblSkipInfo2.AddCell(new Phrase("Time Stop: " + dr.TimeStop, fBody));
                tblSkipInfo2.AddCell(new Phrase("Time Complete: " + dr.TimeComplete, fBody));

                tblMainData.AddCell(tblSkipInfo2);

                PdfPTable tblSkipInfo3 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblSkipInfo3.SetWidths(new float[] { 20, 20, 20, 20 });

                // Text compared case-insensitively with "false" skips the waiting-time cells. Any
                // other non-empty value goes to Convert.ToBoolean, which accepts only true or
                // false text and throws FormatException otherwise, so this branch prints Yes for
                // "True".
                if (!string.IsNullOrEmpty(dr.WaitingTime) && dr.WaitingTime.ToLower() != "false")
                {
                    tblSkipInfo3.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(dr.WaitingTime) ? "Yes" : "No"), fBody));
                    // An empty charge prints 0; otherwise Convert.ToDecimal parses it with the
                    // current culture and throws on non-numeric text.
                    tblSkipInfo3.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(dr.WaitingTimeCharge) ? decimal.Zero : Convert.ToDecimal(dr.WaitingTimeCharge)), fBody));
                    tblSkipInfo3.AddCell(new Phrase("Waste Type Code/Confirmed:", fBody));
                    tblSkipInfo3.AddCell(new Phrase(dr.WasteTypeConfCode + "/" + dr.WasteTypeConfDesc, fBody));
                }
                else
                {
                    // The waste type pair moves to the first two columns, and two blank cells fill
                    // the row, because iText renders only complete rows and would drop a row short
                    // of four cells.
                    tblSkipInfo3.AddCell(new Phrase("Waste Type Code/Confirmed:", fBody));
                    tblSkipInfo3.AddCell(new Phrase(dr.WasteTypeConfCode + "/" + dr.WasteTypeConfDesc, fBody));
                    tblSkipInfo3.AddCell(new Phrase(" ", fBody));
                    tblSkipInfo3.AddCell(new Phrase(" ", fBody));
                }

                tblMainData.AddCell(tblSkipInfo3);

                PdfPTable tblSkipInfo32 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblSkipInfo32.SetWidths(new float[] { 20, 20, 20, 20 });
                tblSkipInfo32.AddCell(new Phrase("Cancelled: " + (dr.Cancelled ? "Yes" : "No"), fBody));
                tblSkipInfo32.AddCell(new Phrase("Cancelled Reason: " + dr.CancelledReason, fBody));
                tblSkipInfo32.AddCell(new Phrase(" ", fBody));
                tblSkipInfo32.AddCell(new Phrase(" ", fBody));

                tblMainData.AddCell(tblSkipInfo32);
                // !end second cell


                PdfPTable tblSkipInfo4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblSkipInfo4.SetWidths(new float[] { 20, 20, 20, 20 });

                tblSkipInfo4.AddCell(new Phrase("Gross Weight: " + dr.TipGross.ToString(), fBody));
                tblSkipInfo4.AddCell(new Phrase("Tare Weight: " + dr.TipTare.ToString(), fBody));
                tblSkipInfo4.AddCell(new Phrase("Nett Weight: " + dr.TipWeight.ToString(), fBody));
                // Empty fourth cell completes the four-column row.
                tblSkipInfo4.AddCell(new Phrase("", fBody));

                tblMainData.AddCell(tblSkipInfo4);

                // third cell data
                string skpColNo = dr.SkipCollectedNo;
                string skpDelNo = dr.SkipDeliveredNo;
                // The skip numbers row appears when either number is present; otherwise a single
                // blank cell is added so the main table still gets a row of its 30 point minimum
                // height.
                if (!string.IsNullOrEmpty(skpColNo) || !string.IsNullOrEmpty(skpDelNo))
                {
                    PdfPTable tblSkipInfo5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                    tblSkipInfo5.SetWidths(new float[] { 20, 20, 20, 20 });
                    tblSkipInfo5.AddCell(new Phrase("Skip Col No: " + skpColNo, fBody));
                    tblSkipInfo5.AddCell(new Phrase("Skip Del No: " + skpDelNo, fBody));
                    tblSkipInfo5.AddCell(new Phrase("", fBody));
                    tblSkipInfo5.AddCell(new Phrase("", fBody));

                    tblMainData.AddCell(tblSkipInfo5);
                }
                else
                    tblMainData.AddCell(" ");

                PdfPTable tblSkipInfo6 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0.0f, "none");
                tblSkipInfo6.SetWidths(new float[] { 20, 20, 20, 20 });

                tblSkipInfo6.AddCell(new Phrase("SIC Code: " + dr.SICCode, fBody));
                tblSkipInfo6.AddCell(new Phrase("EWC Code: " + dr.WasteTypeEWCCode, fBody));
                // Setting Colspan after the first two cells makes the disposal site span the last
                // two columns, so 1 + 1 + 2 fills the four columns.
                tblSkipInfo6.DefaultCell.Colspan = 2;
                tblSkipInfo6.AddCell(new Phrase("Disposal Site: " + dr.TipOutletName, fBody));
                tblMainData.AddCell(tblSkipInfo6);
                // !end third cell

                PdfPTable tblSkipInfo7 = CreateTable(new float[] { 100 }, 4, 0.0f, "none");
                tblSkipInfo7.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", fBody));

                // Raised to 35 points for the declaration row only; later rows set their own
                // heights.
                tblMainData.DefaultCell.MinimumHeight = 35f;
                tblMainData.AddCell(tblSkipInfo7);

                PdfPTable tblSkipInfo8 = CreateTable(new float[] { 50, 50 }, 4, 0.0f, "none");
                tblSkipInfo8.SetWidths(new float[] { 50, 50 });
                tblSkipInfo8.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                tblSkipInfo8.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // Fields are joined with line breaks into a six-line block; a null field formats
                // as an empty line, so blank lines remain where address parts are missing.
                tblSkipInfo8.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                         dr.AccountName,
                                                         dr.AccountAddressLine1,
                                                         dr.AccountAddressLine2,
                                                         dr.AccountAddressLine3,
                                                         dr.AccountAddressLine4,
                                                         dr.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // The delivery block has seven lines, starting with the delivery number before the
                // name.
                tblSkipInfo8.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                                              dr.DelliveryAddressNo,
                                                              dr.DeliveryAddressName,
                                                              dr.DeliveryAddressLine1,
                                                              dr.DeliveryAddressLine2,
                                                              dr.DeliveryAddressLine3,
                                                              dr.DeliveryAddressLine4,
                                                              dr.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // 95 points leaves room for the multi-line address blocks in both columns.
                tblMainData.DefaultCell.MinimumHeight = 95f;
                tblMainData.AddCell(tblSkipInfo8);

                PdfPTable tblSkipInfo9 = CreateTable(new float[] { 100 }, 4, 0.0f, "none");
                tblSkipInfo9.AddCell(new Paragraph("Vehicle: " + dr.Vehicle, fBody));
                tblSkipInfo9.AddCell(new Paragraph("Driver: " + dr.Driver, fBody));

                // Vehicle and driver are two rows of the single-column inner table, so this outer
                // row needs the 40 point minimum.
                tblMainData.DefaultCell.MinimumHeight = 40f;
                tblMainData.AddCell(tblSkipInfo9);

                // The main table is added only after all its rows are built, since later
                // DefaultCell changes affect only cells added after them.
                PDFDocument.Add(tblMainData);

                if (dr.CashSale == true)
                {
                    // Relative widths 220 and 50 put the totals box in the right column, about 50
                    // of 270 parts (roughly 19 percent) of the width, with an empty cell on the
                    // left.
                    PdfPTable tblSkipInfo10 = CreateTable(new float[] { 220, 50 }, 0, 0.0f, "none");
                    tblSkipInfo10.DefaultCell.MinimumHeight = 25f;
                    tblSkipInfo10.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;

                    PdfPTable tblChild1 = CreateTable(new float[] { 100 }, 8, 0.3F, "black");
                    tblChild1.SetWidths(new float[] { 100 });
                    // Present amounts use the current culture's currency format, while missing
                    // ones show the fixed text "£0.00" whatever the culture.
                    tblChild1.AddCell(new Phrase("NET: " + (dr.PaymentAmount.HasValue ? String.Format("{0:C}", dr.PaymentAmount) : "£0.00"), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tblChild1.AddCell(new Phrase("VAT: " + (dr.PaymentVAT.HasValue ? String.Format("{0:C}", dr.PaymentVAT) : "£0.00"), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tblChild1.AddCell(new Phrase("Total: " + (dr.PaymentTotal.HasValue ? String.Format("{0:C}", dr.PaymentTotal) : "£0.00"), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    tblSkipInfo10.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tblSkipInfo10.AddCell(tblChild1);



                    PDFDocument.Add(tblSkipInfo10);
                }
                else
                {
                    // Without the totals box, four blank paragraphs take its place so the
                    // signature section sits lower on the ticket.
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }


                PdfPTable tblSkipInfo11 = CreateTable(new float[] { 50, 50 }, 4, 0.0f, "none");
                tblSkipInfo11.SetWidths(new float[] { 50, 50 });
                tblSkipInfo11.AddCell(new Phrase("Customer: " + dr.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                tblSkipInfo11.AddCell(new Phrase("Driver: " + dr.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // Each missing signature becomes an empty phrase so the second row of the
                // two-column table still has two cells and is rendered.
                if (dr.PdfCustomerSignature != null)
                {
                    tblSkipInfo11.AddCell(Image.GetInstance(dr.PdfCustomerSignature, BaseColor.RED));
                }
                else
                {
                    tblSkipInfo11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (dr.PdfDriverSignature != null)
                {
                    tblSkipInfo11.AddCell(Image.GetInstance(dr.PdfDriverSignature, BaseColor.RED));
                }
                else
                {
                    tblSkipInfo11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(tblSkipInfo11);

                // When neither signature image is present, six blank paragraphs add vertical space
                // in place of the images.
                if (dr.PdfCustomerSignature == null & dr.PdfDriverSignature == null)
                {
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }

                PDFDocument.Add(new Paragraph(" "));
                // Footer text combines the company name, registration, VAT, permit and waste
                // carrier numbers, with carriage returns spacing the lines.
                string sttVal = String.Format("\r\r\r{0}. Company Registration: {1}  VAT Registration No: {2} SIC Code 38.11\r", CompanyInfo.Name, CompanyInfo.LicenceNo, CompanyInfo.VatNo);
                sttVal += String.Format("Environmental Permit number: {0}   Waste Carriers/Brokers Registration: {1} Issued by the Environmental Agency", CompanyInfo.PermitNo, CompanyInfo.WasteCarrierNo);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tbCompanyInfo = CreateTable(new float[] { 100 }, 4, 0.0f, "none");
                tbCompanyInfo.AddCell(new Phrase(sttVal, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(tbCompanyInfo);

                // The photo table is added only when at least one photo exists; a missing photo
                // gets an empty cell so the row stays complete.
                if (dr.PdfPhoto1 != null | dr.PdfPhoto2 != null)
                {
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tblSkipInfo12 = CreateTable(new float[] { 50, 50 }, 4, 0.0f, "none");
                    tblSkipInfo12.SetWidths(new float[] { 50, 50 });

                    tblSkipInfo12.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tblSkipInfo12.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    if (dr.PdfPhoto1 != null)
                    {
                        tblSkipInfo12.AddCell(Image.GetInstance(dr.PdfPhoto1, BaseColor.RED));
                    }
                    else
                    {
                        tblSkipInfo12.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (dr.PdfPhoto2 != null)
                    {
                        tblSkipInfo12.AddCell(Image.GetInstance(dr.PdfPhoto2, BaseColor.RED));
                    }
                    else
                    {
                        tblSkipInfo12.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(tblSkipInfo12);
                }                
            }
        } //! end GenerateReportData()

        /// <summary>
        /// Page event handler that passes the page's document and writer to the header and footer
        /// rendering methods.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header gets the writer parameter of the document being built.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as iText finishes each page, so the footer is drawn on every page, including
            /// the last one when the document closes.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
