/*
 * Builds a portrait A4 PDF in an in-memory stream, with one page per skip ticket transaction. The
 * constructor attaches a PdfWriter and the nested page-event handler, through which PDFBase draws
 * each page's header and footer. GeneratePDF opens the document, passes the items to
 * GenerateReportData and closes the document. For each item, GenerateReportData adds tables in a
 * fixed order, separated by blank paragraphs: ticket heading, general details, declaration, both
 * addresses, vehicle and notes, signatures, and photos. It then starts a new page unless the item
 * was the last one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia.Transactions;

using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipTicketTran1 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// The margins are reordered to match Document's left, right, top, bottom order. Unlike the
        /// deleted jobs report, the page is not rotated, so it stays portrait.
        /// </summary>
        public PDFSkipTicketTran1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When the flag is true, the writer closes DocumentMemoryStream on Close. When it is
            // false, the stream stays open and GeneratePDF rewinds it for reading.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// No description, parameter or graph section is written; the body consists only of the
        /// per-item pages. data must not be null, because its Count is read.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionSkipReportHelper.TransactionItemOut> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();

            // Errors inside are passed on to the caller.
            GenerateReportData(data);

            // Closing fires the final end-page event and writes the finished PDF into the memory
            // stream.
            PDFDocument.Close();

            if (!CloseStream)
            {
                // Resets the position so the caller reads the PDF from the start.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Items are rendered in list order, and an empty list adds no content between Open and
        /// Close. The catch block rethrows the original exception with its stack unchanged.
        /// </summary>
        private void GenerateReportData(List<TransactionSkipReportHelper.TransactionItemOut> data)
        {
            try
            {
                for (int i = 0; i < data.Count; i++)
                {
                    TransactionSkipReportHelper.TransactionItemOut item = data[i];

                    // Transaction Information Table
                    PdfPTable transactionInfoTable = CreateTable(new float[4] { 20, 20, 20, 20 }, 4, 0, "none");
                    // Four equal relative widths give each of the four heading cells a quarter of
                    // the table width, all on one row.
                    transactionInfoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    transactionInfoTable.AddCell(new Phrase("Type: " + item.TicketType, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    transactionInfoTable.AddCell(new Phrase("Order No: " + item.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    transactionInfoTable.AddCell(new Phrase("Ticket No: " + item.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    transactionInfoTable.AddCell(new Phrase("Date: " + item.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    PDFDocument.Add(transactionInfoTable);

                    PDFDocument.Add(new Paragraph(" ")); // Spacer

                    // Three columns and twelve cells give four full rows. Keep the cell count a
                    // multiple of three, because iText does not render an incomplete last row
                    // unless it is completed.
                    PdfPTable generalInfoTable = CreateTable(new float[3] { 20, 20, 20 }, 4, 0, "none");
                    generalInfoTable.SetWidths(new float[] { 20f, 20f, 20f });

                    generalInfoTable.AddCell(new Phrase("Product: " + item.Product + " " + item.ProductDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Unit: " + item.UnitofSale + " " + item.UnitofSaleDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Outlet: " + item.Outlet + " " + item.OutletDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Customer Order No: " + item.CustomerOrderNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // The boolean is shown as Yes or No rather than True or False.
                    generalInfoTable.AddCell(new Phrase("Cash Sale: " + ((item.CashSale) ? "Yes" : "No"), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("EWC Code: " + item.EwcCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Tare Weight: " + item.TareWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Gross Weight: " + item.GrossWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Net Weight: " + item.NetWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Sic Code: " + item.SicCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));                    
                    generalInfoTable.AddCell(new Phrase("Tip Ticket No: " + item.TipTicketNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    generalInfoTable.AddCell(new Phrase("Tip Outlet: " + item.TipOutletCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    

                    PDFDocument.Add(generalInfoTable);

                    PDFDocument.Add(new Paragraph(" ")); // Spacer

                    // A single column spanning the full table width holds the fixed declaration
                    // text, which is the same on every ticket.
                    PdfPTable declarationTable = CreateTable(new float[1] { 100 }, 4, 0, "none");

                    declarationTable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(declarationTable);

                    PDFDocument.Add(new Paragraph(" ")); // Spacer
                                        
                    // Address Information Table
                    PdfPTable addressInfoTable = CreateTable(new float[2] { 50, 50 }, 4, 0, "none");
                    addressInfoTable.SetWidths(new float[] { 50f, 50f });

                    // The first two cells form a label row over the two address blocks in the row
                    // beneath.
                    addressInfoTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));                    
                    addressInfoTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Each block is seven values joined by newlines. String.Format turns null
                    // values into empty strings, so missing address lines leave blank lines and
                    // both blocks keep the same seven-line shape.
                    addressInfoTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", item.AccountNo, item.AccountName, item.AccountAddressLine1, item.AccountAddressLine2, item.AccountAddressLine3, item.AccountAddressLine4, item.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    addressInfoTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", item.AddressNo, item.AddressName, item.AddressLine1, item.AddressLine2, item.AddressLine3, item.AddressLine4, item.AddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(addressInfoTable);

                    PDFDocument.Add(new Paragraph(" ")); // Spacer

                    // Additional Information Table
                    PdfPTable additionalInfoTable = CreateTable(new float[1] { 100 }, 4, 0, "none");

                    // Paragraph derives from Phrase, so it is accepted as cell content. Each of
                    // the five cells fills one row of this single-column table.
                    additionalInfoTable.AddCell(new Paragraph("Vehicle: " + item.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    additionalInfoTable.AddCell(new Paragraph("Driver: " + item.Driver, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    additionalInfoTable.AddCell(new Paragraph("Notes: " + item.Notes, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    additionalInfoTable.AddCell(new Paragraph("Short Notes: " + item.ShortNotes, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    additionalInfoTable.AddCell(new Paragraph("Directions: " + item.Directions, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(additionalInfoTable);

                    PDFDocument.Add(new Paragraph(" ")); // Spacer

                    PdfPTable signatureTable = CreateTable(new float[2] { 50, 50 }, 4, 0, "none");
                    signatureTable.SetWidths(new float[] { 50f, 50f });

                    signatureTable.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    signatureTable.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // Either an image or an empty phrase is added, so the row below the labels
                    // always has two cells and stays complete whether or not a signature exists.
                    if (item.OperatorSignature != null)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.OperatorSignature, BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (item.DriverSignature != null)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.DriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }   
                                     
                    PDFDocument.Add(signatureTable);

                    PDFDocument.Add(new Paragraph(" ")); // Spacer
                    
                    PdfPTable photoTable = CreateTable(new float[2] { 50, 50 }, 4, 0, "none");
                    photoTable.SetWidths(new float[] { 50f, 50f });

                    photoTable.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    photoTable.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    
                    // Same pattern as the signatures: an empty phrase takes the place of a missing
                    // photo, so the second row still has two cells.
                    if (item.Photo1 != null)
                    {
                        photoTable.AddCell(iTextSharp.text.Image.GetInstance(item.Photo1));
                    }
                    else
                    {
                        photoTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (item.Photo2 != null)
                    {
                        photoTable.AddCell(iTextSharp.text.Image.GetInstance(item.Photo2));
                    }
                    else
                    {
                        photoTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    
                    PDFDocument.Add(photoTable);

                    // A page break follows every item except the last, so no blank page is left at
                    // the end. For example, with three items NewPage runs after the first and
                    // second only.
                    if (i + 1 != data.Count)
                    {
                        PDFDocument.NewPage();
                    }
                }
            }
            catch(Exception ex)
            {
                string s= ex.Message;
                throw;
            }
        }

        /// <summary>
        /// A handler with no state. The constructor creates one per writer, and iText invokes it as
        /// pages start and end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in, so it draws on the document being built.
                PDFBase.RenderHeader(document, writer);                
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Draws the PDFBase footer as each page finishes, including the last page when the
                // document is closed.
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
