/*
 * Renders a list of trade job records into an A4 PDF held in memory, one ticket per page. The
 * constructor binds a document, a memory stream and a writer together and hooks a page-event
 * handler. GeneratePDF then opens the document, lets GenerateReportData add tables for each job,
 * and closes it. Each ticket is a stack of borderless tables: a header with the company ticket
 * image, the addresses, and the waste and vehicle details. Weights, notes, signatures and photos
 * follow only when the job carries them, and every finished page gets the shared footer from the
 * nested event handler.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using static FenbeNia.Modules.Trade.TradeHelper;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Trade.Tickets
{
    public class PDFTradeTicket1 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; GeneratePDF
        /// reads its page state just before closing the document.
        /// </summary>
        PdfWriter pdfWrite;
        iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        /// <summary>
        /// Supplies the ticket header image URL and must be set before GeneratePDF runs, because
        /// GenerateReportData reads it without a null check.
        /// </summary>
        FenbeNia.CompanyInformation CompanyInfo = null;
        public PDFTradeTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {

            // The Document constructor takes margins as left, right, top, bottom, so the top and
            // right arguments are put into that order here.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            CompanyInfo = companyInfo;
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // OnEndPage of this handler runs as each page finishes, which is what places the
            // footer on every ticket page.
            pdfWrite.PageEvent = new itsEvents();
            // The flag passes through unchanged: true makes the writer close the memory stream
            // when the document closes, false leaves it open for the caller.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Call it once after construction, since it opens and closes the document itself; an empty
        /// list still yields a one-page PDF because of the page-empty override below.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TradeJobDetails> data)
        {

            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);
            // A document with no content on its first page cannot be closed, so that page is kept.
            if (pdfWrite.CurrentPageNumber == 1)
                pdfWrite.PageEmpty = false;
            PDFDocument.Close();

            if (!CloseStream)
            {
                // Only an open stream is rewound, since setting Position on a closed MemoryStream
                // throws; rewinding lets the caller read the PDF from its first byte.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }


        /// <summary>
        /// Adds every job in list order; an exception from any job stops the remaining jobs and is
        /// rethrown unchanged to GeneratePDF.
        /// </summary>
        private void GenerateReportData(List<TradeJobDetails> data)
        {

            try
            {


                Font acctdetailsfont = FontFactory.GetFont(FontFactory.HELVETICA, 7f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                Font ticketdetailsfont = FontFactory.GetFont(FontFactory.HELVETICA, 9f, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
          

                // Loaded once, outside the loop, so the same image object goes into every ticket's
                // header.
                var ticketHeaderimage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
                foreach (var item in data)
                {

                    //render image
                    PdfPTable headerTable = CreateTable(new float[] { 20F, 20F, 20F, 20F }, 4, 0, "none");
                    // Gives four equal relative widths, each a quarter of the table. Cells fill
                    // left to right and a row is drawn only once all four are present, so this
                    // table's twelve cells make three rows: the image at top right, a spacer row
                    // of line breaks, then ticket number, date and product.
                    headerTable.SetWidths(new float[] { 20, 20, 20, 20 });
                    // Borderless cell that stacks a carriage-return phrase above a one-column
                    // table holding the header image; it becomes the fourth cell of the first row.
                    PdfPCell celled = new PdfPCell();
                    celled.Border = Rectangle.NO_BORDER;
                    celled.AddElement(new Phrase("\r", FontFactory.GetFont(FontFactory.HELVETICA, 9f, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                    PdfPTable headerTable1 = CreateTable(new float[] { 80F }, 0, 0, "none");

                    headerTable1.AddCell(ticketHeaderimage);
                    celled.AddElement(headerTable1);
                    headerTable.AddCell(new Phrase("", ticketdetailsfont));
                    headerTable.AddCell(new Phrase("", ticketdetailsfont));
                    headerTable.AddCell(new Phrase("", ticketdetailsfont));
                    headerTable.AddCell(celled);

                    headerTable.AddCell(new Phrase("\n\n", ticketdetailsfont));
                    headerTable.AddCell(new Phrase("\n\n", ticketdetailsfont));
                    headerTable.AddCell(new Phrase("\n\n", ticketdetailsfont));
                    headerTable.AddCell(new Phrase("\n\n", ticketdetailsfont));
                    headerTable.AddCell(new Phrase("Ticket No: " + item.Id.ToString(), ticketdetailsfont));
                    headerTable.AddCell(new Phrase("Date: " + item.Date, ticketdetailsfont));
                    headerTable.AddCell(new Phrase("Product: " + item.ProductCode, ticketdetailsfont));
                    // A blank fourth cell completes the row; without it the three ticket fields
                    // would form an incomplete row, which iText does not draw.
                    headerTable.AddCell(new Phrase("", ticketdetailsfont));
                    PDFDocument.Add(headerTable);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerTable2 = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                    headerTable2.SetWidths(new float[] { 50, 50 });
                    headerTable2.AddCell(new Phrase("Account Address:", ticketdetailsfont));
                    headerTable2.AddCell(new Phrase("Delivery Address:", ticketdetailsfont));
                    // Each address field gets its own line, and a null field interpolates as an
                    // empty string but keeps its line break, so missing fields leave blank lines
                    // inside the cell.
                    headerTable2.AddCell(new Phrase($"{item.AccountName}\n{item.AccountAddressLine1}\n{item.AccountAddressLine2}\n{item.AccountAddressLine3}\n{item.AccountAddressLine4}\n{item.AccountAddressPostcode}", acctdetailsfont));
                    headerTable2.AddCell(new Phrase($"{item.DelliveryAddressNo}\n{item.DeliveryAddressName}\n{item.DeliveryAddressLine1}\n{item.DeliveryAddressLine2}\n{item.DeliveryAddressLine3}\n{item.DeliveryAddressLine4}\n{item.DeliveryAddressPostcode}", acctdetailsfont));

                    PDFDocument.Add(headerTable2);
                    PDFDocument.Add(new Paragraph(" "));


                    PdfPTable headerTable3 = CreateTable(new float[] { 20F, 20F, 20F, 20F }, 4, 0, "none");
                    headerTable3.SetWidths(new float[] { 20, 20, 20, 20 });
                    headerTable3.AddCell(new Phrase("Waste Type: " + item.WasteType, acctdetailsfont));
                    headerTable3.AddCell(new Phrase("EWC: " + item.EWC, acctdetailsfont));
                    headerTable3.AddCell(new Phrase("Unit: " + item.UnitCode, acctdetailsfont));
                    headerTable3.AddCell(new Phrase("Customer Order No: " + item.CustomerOrderNo, acctdetailsfont));
                    PDFDocument.Add(headerTable3);
                    PDFDocument.Add(new Paragraph(" "));


                    PdfPTable headerTable4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerTable4.SetWidths(new float[] { 20, 20, 20, 20 });
                    headerTable4.AddCell(new Phrase("Vehicle: " + item.Vehicle, acctdetailsfont));
                    headerTable4.AddCell(new Phrase("Driver: " + item.Driver, acctdetailsfont));
                    headerTable4.AddCell(new Phrase("Round: " + item.Round, acctdetailsfont));
                    headerTable4.AddCell(new Phrase("Seal No: " + item.SealNo, acctdetailsfont));

                    PDFDocument.Add(headerTable4);
                    PDFDocument.Add(new Paragraph(" "));

                    // The weights row appears only when at least one weight has a value. A missing
                    // weight prints as a bare label, since ToString on an empty nullable returns
                    // an empty string: tare 1.2 with no net gives "Tare: 1.2" and "Net: ".
                    if (item.NetWeight.HasValue || item.TareWeight.HasValue || item.GrossWeight.HasValue)
                    {
                        PdfPTable headerTable5 = CreateTable(new float[] { 20F, 20F, 20F, 20F }, 4, 0, "none");
                        headerTable5.SetWidths(new float[] { 20, 20, 20, 20 });
                        headerTable5.AddCell(new Phrase("Tare: " + item.TareWeight.ToString(), acctdetailsfont));
                        headerTable5.AddCell(new Phrase("Net: " + item.NetWeight.ToString(), acctdetailsfont));
                        headerTable5.AddCell(new Phrase("Gross: " + item.GrossWeight.ToString(), acctdetailsfont));
                        // Pads the row to four cells so that iText draws it.
                        headerTable5.AddCell(new Phrase("", acctdetailsfont));

                        PDFDocument.Add(headerTable5);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    //Write notes if notes have been set
                    if (!string.IsNullOrEmpty(item.Notes))
                    {
                        PdfPTable descriptionTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                        descriptionTable.AddCell(new Paragraph("Notes: " + item.Notes, acctdetailsfont));
                        PDFDocument.Add(descriptionTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }


                    // Added when either signature exists. The missing side gets an empty phrase,
                    // so both the label row and the image row keep two cells.
                    if (item.PdfSignature1 != null || item.PdfSignature2 != null)
                    {
                        PdfPTable signatureTable = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                        signatureTable.SetWidths(new float[] { 50, 50 });
                        signatureTable.AddCell(new Phrase("Signature 1: ", acctdetailsfont));
                        signatureTable.AddCell(new Phrase("Signature 2: ", acctdetailsfont));
                        if (item.PdfSignature1 != null)
                        {
                            // The PNG format argument sets how iText encodes the drawing image
                            // when it embeds it in the PDF.
                            signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.PdfSignature1, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        { signatureTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK))); }

                        if (item.PdfSignature2 != null)
                        {
                            signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.PdfSignature2, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        { signatureTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK))); }


                        PDFDocument.Add(signatureTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // Uses the same pairing as the signatures: two labels, then each photo scaled
                    // to 60% of its native size, or a blank cell when that photo is absent.
                    if (item.PdfPhoto1 != null || item.PdfPhoto2 != null)
                    {

                        PdfPTable photoTable = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                        photoTable.SetWidths(new float[] { 50, 50 });
                        photoTable.AddCell(new Phrase("Photo 1: ", acctdetailsfont));
                        photoTable.AddCell(new Phrase("Photo 2: ", acctdetailsfont));
                        if (item.PdfPhoto1 != null)
                        {
                            var photo = item.PdfPhoto1;
                            Image p_Image = iTextSharp.text.Image.GetInstance(photo, iTextSharp.text.BaseColor.RED);
                            p_Image.ScalePercent(60f);
                            photoTable.AddCell(p_Image);
                        }
                        else
                        { photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK))); }

                        if (item.PdfPhoto2 != null)
                        {
                            var photo = item.PdfPhoto2;
                            Image v_Image = iTextSharp.text.Image.GetInstance(photo, iTextSharp.text.BaseColor.RED);
                            v_Image.ScalePercent(60f);
                            photoTable.AddCell(v_Image);
                        }
                        else
                        { photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK))); }



                        PDFDocument.Add(photoTable);
                    }

                    // Starts a new page so that each ticket begins on its own page.
                    PDFDocument.NewPage();

                }//end of loop

            }
            catch (Exception e)
            {
                var message = e.Message;
                throw;
            }
        }


        /// <summary>
        /// Page-event handler attached in the constructor; only the end-of-page hook does any work.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Draws the base class footer on each page as it finishes.
                PDFBase.RenderFooter(document, writer);
            }
        }


    }
}
