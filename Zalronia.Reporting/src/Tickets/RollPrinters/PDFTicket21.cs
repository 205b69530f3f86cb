/*
 * Builds an A4 PDF of weighbridge transfer tickets in memory with iTextSharp and returns it as a
 * MemoryStream. The constructor binds a PdfWriter to the document and stream. GeneratePDF then
 * stores the sender in the thread-static Sender, opens the document, has GenerateReportData lay
 * out one page per ticket item, applies print settings when asked, closes the document and rewinds
 * the stream. Each page has the sender logo and header, three address columns, order details
 * beside a bordered weighbridge box, notes, signatures and a footer. The layout reads Sender
 * throughout, so GeneratePDF must set it before GenerateReportData runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using Zalronia.Core;
using Zalronia.Reporting.Tickets.RollPrinters;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Writes into PDFDocument, DocumentMemoryStream and CloseStream, which it inherits from
    /// PDFBase, and relies on CreateTable and SetupPrint from the same base.
    /// </summary>
    public class PDFTicket21 : PDFBase
    {
        /// <summary>
        /// Bound to PDFDocument and DocumentMemoryStream in the constructor; GenerateReportData
        /// draws the logo through its DirectContent and GeneratePDF hands it to SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Static per thread, so it is shared by all instances on the same thread and set again on
        /// every GeneratePDF call.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// The 9pt Helvetica pair carries most of the ticket: bold for labels and regular for the
        /// values beside them.
        /// </summary>
        iTextSharp.text.Font _font1 = FontFactory.GetFont(FontFactory.HELVETICA, 9, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font _font1Bold = FontFactory.GetFont(FontFactory.HELVETICA, 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        iTextSharp.text.Font _font1LargeBold = FontFactory.GetFont(FontFactory.HELVETICA, 12, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        iTextSharp.text.Font _font1Smaller = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font _font1SmallerBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Each instance owns one document and one stream, and GeneratePDF closes the document, so
        /// an instance yields one PDF.
        /// </summary>
        public PDFTicket21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // iText's Document takes margins as left, right, top, bottom, so the arguments are
            // reordered here from the constructor's left, top, right, bottom order.
            this.PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // The writer has to be attached before PDFDocument.Open is called in GeneratePDF, or
            // nothing written to the document reaches the stream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            // Every page start and end is raised on this handler while the document is written.
            pdfWrite.PageEvent = new itsEvents();

            // When false, the writer leaves the MemoryStream open on Close, which lets GeneratePDF
            // rewind it and the caller read the bytes.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Order matters: Sender is set, the document is opened, content is added, print settings
        /// are applied, and only then is the document closed. An exception from the layout leaves
        /// the document unclosed and nothing is returned.
        /// </summary>
        public MemoryStream GeneratePDF(List<FenbeNia.RollPrinterHelper.PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // GenerateReportData reads the sender only through this thread-static field, so it is
            // assigned before any content is laid out.
            Sender = sender;
            PDFDocument.Open();
            // Generate the main body of the document
            GenerateReportData(data);

            // A null or empty printInteraction skips print setup, and the PDF is produced without
            // it.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                // Runs before Close, while the writer is still open and can take further settings.
                SetupPrint(printInteraction, pdfWrite);
            }

            // Closing finishes the PDF and flushes it into DocumentMemoryStream; when CloseStream
            // is true the writer also closes that stream.
            PDFDocument.Close();

            // If we don't close the PDF Writer then we can open the memory stream later
            // and it will have the PDF Bytes ready to go, so we can put it in a database!
            if (!CloseStream)
            {
                // reset the stream back to the start so we can read it.
                DocumentMemoryStream.Position = 0;
            }

            // With CloseStream true the stream returned here is already closed, so reading it or
            // setting Position fails, though ToArray still returns the bytes.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds pages in input order: for each ticket, one page per ticket item. Each page repeats
        /// the full layout and ends with NewPage. A ticket with no items adds no page, and an empty
        /// list adds no content at all.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.RollPrinterHelper.PdfTicket> data)
        {
            // Divisor used for LOAD quantities, which are shown as net weight divided by 1000.
            int kilogramsPerTonne = 1000;

            // Declared outside the loop so the per-ticket handler can name the ticket that was
            // being drawn when the error occurred.
            string ticketNo = "";

            // Any failure outside the per-ticket handler, such as a missing Sender, is passed on
            // to the caller.
            try
            {

                // Loaded once and placed again on every page; a null result means pages are drawn
                // without a logo.
                iTextSharp.text.Image img = TransalateImageUrlToImage(Sender.ImgTicketUrl);

                // Absolute drawing on the direct content bypasses the document flow, so the logo
                // does not push the tables down and can overlap them.
                PdfContentByte cb = pdfWrite.DirectContent;
                ColumnText ct = new ColumnText(cb);

                foreach (FenbeNia.RollPrinterHelper.PdfTicket ticket in data)
                {
                    ticketNo = ticket.TicketNo;

                    // A failure on one ticket is logged with its ticket number and passed on to the
                    // caller.
                    try
                    {
                        // The whole page, header and signatures included, is rebuilt for every
                        // item, so the ticket-level fields repeat on each page of a multi-item
                        // ticket.
                        foreach (FenbeNia.RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                        {
                            if (img != null)
                            {
                                // In points from the bottom-left corner. A4 is 595 by 842 points,
                                // so this puts the logo near the top right. ScaleToFit keeps the
                                // aspect ratio within a 150 by 412 box.
                                img.SetAbsolutePosition(370f, 723f);
                                img.ScaleToFit(150f, 412f);
                                cb.AddImage(img);
                            }

                            // An empty line at the top of the flow that pushes the header table
                            // down from the top margin.
                            PDFDocument.Add(new Paragraph(System.Environment.NewLine));

                            // Optional parts are added with a leading comma only when not blank.
                            // For example, Address1 "1 High St", blank Address2, Address3 "Town"
                            // and Postcode "AB1 2CD" give "1 High St, Town, AB1 2CD" with no stray
                            // commas.
                            string address = string.Format("{0}{1}{2}{3}",
                                Sender.Address1,
                                !string.IsNullOrWhiteSpace(Sender.Address2) ? ", " + Sender.Address2 : "",
                                !string.IsNullOrWhiteSpace(Sender.Address3) ? ", " + Sender.Address3 : "",
                                !string.IsNullOrWhiteSpace(Sender.Postcode) ? ", " + Sender.Postcode : ""
                                );

                            // Phone, email and website are printed with their labels even when the
                            // value is empty.
                            string tel = string.Format("Tel: {0}",
                                Sender.Phone
                                );

                            string email = string.Format("Email: {0}",
                                Sender.Email
                                );

                            string web = string.Format("Web: {0}",
                                Sender.Website
                                );

                            //Create PDF Table with 6 columns
                            PdfPTable clientInfoTable = CreateTable(new[] { 20f, 20f, 12f, 20f, 12f, 30f }, 4, 0, "none");
                            clientInfoTable.SetWidths(new[] { 20f, 20f, 12f, 20f, 12f, 30f });

                            // AddCell(string) and AddCell(Phrase) copy DefaultCell when the cell
                            // is added, so each colspan set here applies to every following cell
                            // until it is changed. Every row below adds up to six columns.
                            // Changing one span or cell shifts all later cells into different
                            // columns.
                            clientInfoTable.DefaultCell.Colspan = 4;
                            // Row 1: the sender name over four columns, followed by two empty
                            // columns, with the logo drawn over that right-hand side.
                            clientInfoTable.AddCell(new Phrase(Sender.Name, FontFactory.GetFont("Helvetica", 14, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));

                            clientInfoTable.DefaultCell.Colspan = 2;
                            clientInfoTable.AddCell("");

                            clientInfoTable.DefaultCell.Colspan = 4;
                            // Row 2: the address, phone, email and web lines joined with carriage
                            // returns into one cell spanning four columns.
                            clientInfoTable.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", address, tel, email, web), FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));

                            clientInfoTable.DefaultCell.Colspan = 2;
                            clientInfoTable.AddCell("");

                            // Three empty full-width rows follow, because the colspan of 6 stays
                            // in force for the two AddCell calls after this one.
                            clientInfoTable.DefaultCell.Colspan = 6;
                            clientInfoTable.AddCell("");

                            clientInfoTable.AddCell("");

                            clientInfoTable.AddCell("");

                            // Row 6 holds the ticket and vehicle label/value pairs and two empty
                            // cells, for a total of six.
                            clientInfoTable.DefaultCell.Colspan = 1;
                            clientInfoTable.AddCell(new Phrase("Ticket No: ", _font1Bold));
                            clientInfoTable.AddCell(new Phrase(ticket.TicketNo, _font1));
                            clientInfoTable.AddCell(new Phrase("Vehicle: ", _font1Bold));
                            clientInfoTable.AddCell(new Phrase(ticket.Vehicle, _font1));

                            clientInfoTable.AddCell("");
                            clientInfoTable.AddCell("");
                            // Row 7: two single cells, the Haulier label and a three-column value
                            // also add up to six.
                            clientInfoTable.AddCell(new Phrase("Invoice Ticket No: ", _font1Bold));
                            clientInfoTable.AddCell(new Phrase((ticket.MaterialTicketNo), _font1));
                            clientInfoTable.AddCell(new Phrase("Haulier: ", _font1Bold));

                            // Widens the haulier value so longer names fit, then resets to 1
                            // before the date row.
                            clientInfoTable.DefaultCell.Colspan = 3;
                            clientInfoTable.AddCell(new Phrase(ticket.Haulier, _font1));
                            clientInfoTable.DefaultCell.Colspan = 1;
                            clientInfoTable.AddCell(new Phrase("Date: ", _font1Bold));
                            // Converted and printed with the current culture's date rules, so the
                            // same value can show differently on servers with different culture
                            // settings.
                            clientInfoTable.AddCell(new Phrase(Convert.ToDateTime(ticket.Date).ToShortDateString(), _font1));

                            clientInfoTable.AddCell("");
                            clientInfoTable.AddCell("");
                            clientInfoTable.AddCell("");
                            clientInfoTable.AddCell("");

                            //Add table to pdf document            
                            PDFDocument.Add(clientInfoTable);

                            // A paragraph holding one space is used as a vertical spacer between
                            // tables here and below.
                            PDFDocument.Add(new Paragraph(" "));


                            //Create PDF Table with 3 columns                 
                            PdfPTable addressTable = CreateTable(new float[3], 4, 0, "none");
                            // Three equal columns: cells fill row by row, so the three label cells
                            // form the first row and the three address blocks form the second,
                            // each under its label.
                            addressTable.SetWidths(new[] { 35f, 35f, 35f });

                            Chunk txtDeliveryAddressLabel = new Chunk("Delivery Address: ", _font1Bold);
                            Chunk txtDeliveryAddress = new Chunk(ticket.DeliveryAddressNo, _font1);

                            // A collection-initialised Phrase, so the bold label and the regular
                            // value share one cell while keeping their own fonts.
                            addressTable.AddCell(new Phrase
                            {
                                txtDeliveryAddressLabel,
                                txtDeliveryAddress
                            });

                            Chunk txtAccountAddressLabel = new Chunk("Account Address: ", _font1Bold);
                            Chunk txtAccountAddress = new Chunk(ticket.AccountNo, _font1);

                            addressTable.AddCell(new Phrase
                            {
                                txtAccountAddressLabel,
                                txtAccountAddress
                            });

                            Chunk txtOutletLabel = new Chunk("Outlet: ", _font1Bold);
                            Chunk txtOutlet = new Chunk(ticket.OutletCode, _font1);

                            addressTable.AddCell(new Phrase
                            {
                                txtOutletLabel,
                                txtOutlet
                            });


                            // Builds the delivery block from non-blank parts only, one per line;
                            // if every part is blank, string.Join returns an empty string and the
                            // cell is empty.
                            List<string> del = new List<string>();

                            if (!string.IsNullOrWhiteSpace(ticket.DeliveryAddressName))
                            {
                                del.Add(ticket.DeliveryAddressName);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.DeliveryAddressLine1) && ticket.DeliveryAddressName != ticket.DeliveryAddressLine1)
                            {
                                del.Add(ticket.DeliveryAddressLine1);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.DeliveryAddressLine2))
                            {
                                del.Add(ticket.DeliveryAddressLine2);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.DeliveryAddressLine3))
                            {
                                del.Add(ticket.DeliveryAddressLine3);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.DeliveryAddressLine4))
                            {
                                del.Add(ticket.DeliveryAddressLine4);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.DeliveryAddressPostcode))
                            {
                                del.Add(ticket.DeliveryAddressPostcode);
                            }

                            addressTable.AddCell(new Phrase(string.Join(Environment.NewLine, del), _font1));



                            // Unlike the delivery and outlet blocks, the account block has no
                            // check for a first line equal to the name, so both are printed.
                            List<string> acc = new List<string>();

                            if (!string.IsNullOrWhiteSpace(ticket.AccountName))
                            {
                                acc.Add(ticket.AccountName);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine1))
                            {
                                acc.Add(ticket.AccountAddressLine1);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine2))
                            {
                                acc.Add(ticket.AccountAddressLine2);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine3))
                            {
                                acc.Add(ticket.AccountAddressLine3);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine4))
                            {
                                acc.Add(ticket.AccountAddressLine4);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.AccountAddressPostcode))
                            {
                                acc.Add(ticket.AccountAddressPostcode);
                            }

                            addressTable.AddCell(new Phrase(string.Join(Environment.NewLine, acc), _font1));

                            // Outlet block uses the town in place of a fourth line and skips
                            // address 1 when it equals the outlet name.
                            List<string> outlet = new List<string>();

                            if (!string.IsNullOrWhiteSpace(ticket.OutletName))
                            {
                                outlet.Add(ticket.OutletName);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.OutletAddress1) && ticket.OutletAddress1 != ticket.OutletName)
                            {
                                outlet.Add(ticket.OutletAddress1);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.OutletAddress2))
                            {
                                outlet.Add(ticket.OutletAddress2);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.OutletAddress3))
                            {
                                outlet.Add(ticket.OutletAddress3);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.OutletTown))
                            {
                                outlet.Add(ticket.OutletTown);
                            }
                            if (!string.IsNullOrWhiteSpace(ticket.OutletPostcode))
                            {
                                outlet.Add(ticket.OutletPostcode);
                            }

                            addressTable.AddCell(new Phrase(string.Join(Environment.NewLine, outlet), _font1));

                            //Add table to pdf document            
                            PDFDocument.Add(addressTable);

                            PDFDocument.Add(new Paragraph(" "));
                            PDFDocument.Add(new Paragraph(" "));

                            //Create PDF Table with 2 columns
                            PdfPTable orderTable = CreateTable(new[] { 20f, 30f }, 4, 0, "none");
                            // Two columns, label then value, in a 2:3 ratio; every row must add
                            // exactly two cells to keep labels and values in line.
                            orderTable.SetWidths(new[] { 20f, 30f });

                            orderTable.AddCell(new Phrase("Contact:", _font1Bold));
                            orderTable.AddCell(new Phrase((ticket.DeliveryAddressContactName), _font1));

                            orderTable.AddCell(new Phrase("Tel:", _font1Bold));
                            orderTable.AddCell(new Phrase(ticket.ContactNo, _font1));

                            orderTable.AddCell(new Phrase("Customer Order No:", _font1Bold));
                            orderTable.AddCell(new Phrase(ticket.CustomerOrderNo, _font1));

                            orderTable.AddCell(new Phrase("Waste Producers SIC Code:", _font1Bold));
                            orderTable.AddCell(new Phrase(ticket.SICCode, _font1));

                            orderTable.AddCell(new Phrase("Unit of Sale:", _font1Bold));
                            // Unit and product are each shown as code and description joined by "
                            // - ", with the dash printed even when a part is empty.
                            orderTable.AddCell(new Phrase(ticketItem.Unit + " - " + ticketItem.UnitOfSaleDesc, _font1));

                            orderTable.AddCell(new Phrase("Product:", _font1Bold));
                            orderTable.AddCell(new Phrase(ticketItem.Product + " - " + ticketItem.ProductDescription, _font1));

                            // The Container row is chosen from the item's container first, then
                            // the ticket's vehicle type; with neither, two empty cells keep the
                            // label/value pairing intact.
                            if (!String.IsNullOrWhiteSpace(ticketItem.Container))
                            {
                                orderTable.AddCell(new Phrase("Container:", _font1Bold));
                                orderTable.AddCell(new Phrase("Loose " + ticket.Container, _font1));
                            }
                            else if (!String.IsNullOrWhiteSpace(ticket.VehicleType))
                            {
                                orderTable.AddCell(new Phrase("Container:", _font1Bold));
                                orderTable.AddCell(new Phrase("Loose " + ticket.VehicleType, _font1));
                            }
                            else
                            {
                                orderTable.AddCell("");
                                orderTable.AddCell("");
                            }

                            orderTable.AddCell(new Phrase("Quantity:", _font1Bold));
                            // The compare with "LOAD" is case-sensitive. Only a LOAD item with a
                            // non-null, non-zero net weight shows the weight in tonnes; every
                            // other item shows its Quantity text.
                            if (ticketItem.Unit == "LOAD" && ticketItem.NetWeightValue.IsNullOrZero() == false)
                            {
                                // Divided by 1000 and formatted with N3, so 25000 is shown as
                                // 25.000, with group and decimal separators taken from the current
                                // culture.
                                orderTable.AddCell(new Phrase(string.Format("{0:N3}", Convert.ToDecimal(ticketItem.NetWeightValue / kilogramsPerTonne)), _font1));
                            }
                            else
                            {
                                orderTable.AddCell(new Phrase(ticketItem.Quantity, _font1));
                            }

                            orderTable.AddCell(new Phrase("Time on site:", _font1Bold));
                            orderTable.AddCell(new Phrase(ticket.TimeOnSite, _font1));

                            orderTable.AddCell(new Phrase("Time off site:", _font1Bold));
                            orderTable.AddCell(new Phrase(ticket.TimeOffSite, _font1));

                            // EWC Weights Table
                            PdfPTable ewcTable = CreateTable(new[] { 10f, 40f, 50f }, 4, 0, "none");
                            // Three columns in a 10:40:50 ratio; the narrow first column is an
                            // empty indent before each label/value pair.
                            ewcTable.SetWidths(new[] { 10f, 40f, 50f });

                            // Set before any cell is added, so every cell of this table gets 5
                            // points of padding.
                            ewcTable.DefaultCell.Padding = 5;

                            // Full-width centred heading row; the span and alignment stay in force
                            // until changed on the next rows.
                            ewcTable.DefaultCell.Colspan = 3;
                            ewcTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            ewcTable.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));

                            ewcTable.DefaultCell.Colspan = 1;
                            ewcTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            ewcTable.AddCell(new Phrase("", _font1Bold));
                            ewcTable.AddCell(new Phrase("Ticket No:", _font1Bold));
                            ewcTable.AddCell(new Phrase(ticket.TicketNo, _font1));


                            ewcTable.AddCell(new Phrase("", _font1Bold));
                            ewcTable.DefaultCell.Colspan = 1;
                            ewcTable.AddCell(new Phrase("EWC:", _font1Bold));
                            ewcTable.AddCell(new Phrase(ticketItem.EWCCode, _font1Bold));

                            // The EWC description gets its own centred full-width row under the
                            // code.
                            ewcTable.DefaultCell.Colspan = 3;
                            ewcTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            ewcTable.AddCell(new Phrase(ticketItem.EWCDescription, _font1));


                            // Added while the colspan is still 3, so "Weights:" forms a centred
                            // full-width row of its own before the indent is restored.
                            ewcTable.AddCell(new Phrase("Weights:", _font1Bold));
                            ewcTable.DefaultCell.Colspan = 1;
                            ewcTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            ewcTable.AddCell(new Phrase("", _font1Bold));
                            ewcTable.AddCell(new Phrase("Gross:", _font1Bold));
                            // Gross, tare and net are all hidden when the net weight is null or
                            // zero, even if gross or tare has a value.
                            ewcTable.AddCell(new Phrase(ticketItem.NetWeightValue.IsNullOrZero() == false ? ticketItem.GrossWeight : "", _font1));

                            ewcTable.AddCell(new Phrase("", _font1Bold));
                            ewcTable.AddCell(new Phrase("Tare:", _font1Bold));
                            ewcTable.AddCell(new Phrase(ticketItem.NetWeightValue.IsNullOrZero() == false ? ticketItem.TareWeight : "", _font1));

                            ewcTable.AddCell(new Phrase("", _font1Bold));
                            ewcTable.AddCell(new Phrase("Net:", _font1Bold));
                            ewcTable.AddCell(new Phrase(ticketItem.NetWeightValue.IsNullOrZero() == false ? ticketItem.NetWeight : "", _font1));


                            // Nests the weighbridge table as the only cell of a one-column table,
                            // and this wrapper is what goes into the right-hand half of
                            // containerTable.
                            PdfPTable tableContainer = CreateTable(new float[] { 100f }, 4, 0.7f, "black");
                            tableContainer.SetWidths(new[] { 100f });
                            tableContainer.AddCell(ewcTable);

                            // Two equal halves: the order details on the left and the weighbridge
                            // box on the right, followed by full-width rows for the notes.
                            PdfPTable containerTable = CreateTable(new[] { 50f, 50f }, 0, 0, "none");
                            containerTable.SetWidths(new[] { 50f, 50f });

                            // Order Details Table as Cell 1
                            containerTable.AddCell(orderTable);

                            // EWC Code Table as Cell 2
                            containerTable.AddCell(tableContainer);

                            // Notes Row
                            containerTable.DefaultCell.Colspan = 2;
                            // Colspan 2 from here on makes this spacer, the notes and the two
                            // closing spacers each fill a whole row.
                            containerTable.AddCell(new Phrase(" "));

                            // Padding is copied at add time, so only the notes cell gets 4 points;
                            // it is reset to 0 for the spacers after it.
                            containerTable.DefaultCell.Padding = 4;

                            Chunk txtNotesLabel = new Chunk("Notes: ", _font1Bold);
                            Chunk txtNotes = new Chunk(ticket.Notes, _font1);
                            containerTable.AddCell(new Phrase
                            {
                                txtNotesLabel,
                                txtNotes
                            });

                            containerTable.DefaultCell.Padding = 0;

                            containerTable.AddCell(new Phrase(" "));
                            containerTable.AddCell(new Phrase(" "));

                            //Add container table to pdf document            
                            PDFDocument.Add(containerTable);

                            // Signature Tables
                            bool foundSig = false;

                            // Two equal centred columns: a heading row, a signed-by row and an
                            // image row, each holding exactly two cells.
                            PdfPTable signatureTable = CreateTable(new float[2], 4, 0, "none");
                            signatureTable.SetWidths(new[] { 50f, 50f });
                            signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                            // Name Row
                            signatureTable.AddCell(new Phrase("Customer Signature", _font1Bold));
                            signatureTable.AddCell(new Phrase("Weighbridge Signature", _font1Bold));

                            // The driver's name goes under the customer signature heading.
                            signatureTable.AddCell(new Phrase("Signed By: " + ticket.Driver, _font1Bold));
                            signatureTable.AddCell(new Phrase("Signed By: " + ticket.WeighbridgeOperator, _font1Bold));

                            // Signature Image Row
                            if (ticket.DriverSignature != null)
                            {
                                // Records that at least one signature image was printed, which
                                // decides the extra spacing after the table.
                                foundSig = true;
                                // Built with ScaleAbsolute to a fixed 150 by 80 points, so a
                                // signature of a different shape is stretched to fit.
                                iTextSharp.text.Image imgDriverSignature = iTextSharp.text.Image.GetInstance(ticket.DriverSignature, iTextSharp.text.BaseColor.WHITE);
                                imgDriverSignature.ScaleAbsolute(150f, 80f);
                                PdfPCell driverSigCell = new PdfPCell(imgDriverSignature);
                                driverSigCell.Border = 0;
                                driverSigCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                // Wrapped again in a new PdfPCell; the copy keeps the border of 0
                                // and centring set above.
                                signatureTable.AddCell(new PdfPCell(driverSigCell));
                            }
                            else
                            {
                                signatureTable.AddCell("");
                            }

                            if (ticket.OperatorSignature != null)
                            {
                                foundSig = true;
                                iTextSharp.text.Image imgOperatorSignature = iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, iTextSharp.text.BaseColor.WHITE);
                                imgOperatorSignature.ScaleAbsolute(150f, 80f);
                                PdfPCell operatorSigCell = new PdfPCell(imgOperatorSignature);
                                operatorSigCell.Border = 0;
                                operatorSigCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                signatureTable.AddCell(new PdfPCell(operatorSigCell));
                            }
                            else
                            {
                                signatureTable.AddCell("");
                            }

                            //Add signature table to pdf document            
                            PDFDocument.Add(signatureTable);

                            // With no signature images the image row is empty, so five blank lines
                            // are added in their place and the footer starts further down the
                            // page.
                            if (!foundSig)
                            {
                                PDFDocument.Add(new Phrase(System.Environment.NewLine));
                                PDFDocument.Add(new Phrase(System.Environment.NewLine));
                                PDFDocument.Add(new Phrase(System.Environment.NewLine));
                                PDFDocument.Add(new Phrase(System.Environment.NewLine));
                                PDFDocument.Add(new Phrase(System.Environment.NewLine));
                            }
                            // An extra line when there are no notes, on top of the line added
                            // below for every page.
                            if (string.IsNullOrWhiteSpace(ticket.Notes))
                            {
                                PDFDocument.Add(new Phrase(System.Environment.NewLine));
                            }
                            // Transfer Notes Row
                            PDFDocument.Add(new Phrase(System.Environment.NewLine));

                            // Three columns in a 30:30:40 ratio; the first footer cell spans two
                            // columns and the second takes the last, so one row holds both.
                            PdfPTable transferNotesTable = CreateTable(new[] { 30f, 30f, 40f }, 4, 0, "none");
                            transferNotesTable.SetWidths(new[] { 30f, 30f, 40f });

                            transferNotesTable.DefaultCell.Colspan = 2;
                            transferNotesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            // Terms text is followed by two line breaks so the next chunk in the
                            // same cell starts after a blank line.
                            Chunk termsLink = new Chunk("All transactions are subject to Selvenix Terms and Conditions" + Environment.NewLine + Environment.NewLine, _font1Bold);
                            // Makes the terms text a clickable link in the PDF.
                            termsLink.SetAnchor("http://www.selvenixcontractors.example/skiphire/index.php?route=information/information&information_id=5");

                            transferNotesTable.AddCell(new Phrase
                            {
                                termsLink,

                                new Chunk("For all enquiries regarding this ticket please call: " + Sender.Phone + Environment.NewLine + Environment.NewLine, _font1Bold),

                                new Chunk("Permit Numbers:  Dix Pit: EPR/FB3430DD" + Environment.NewLine +
                                          "                                  Slape Hill: EPR/EP3499EP" + Environment.NewLine + Environment.NewLine, _font1),
                                new Chunk(string.Format("VAT No: {0}         WCL No. {1}", Sender.VatNo, Sender.WasteCarrierNo), _font1Bold)
                            });

                            // Declaration text for the right-hand footer cell, set in bold.
                            Chunk txtRecImmediate = new Chunk(
                            "I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.",
                            _font1Bold);
                            // Alignment and span are reset so the SIC code cell is left-aligned in
                            // the single 40-width column.
                            transferNotesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            transferNotesTable.DefaultCell.Colspan = 1;
                            transferNotesTable.AddCell(new Phrase("Transferee SIC Codes: 38.10/38.20/38.30/39.00/41.1/41.2/42.1/42.2/42.9/43.1/43.2/43.3/43.9/49.4" + System.Environment.NewLine + System.Environment.NewLine + txtRecImmediate, _font1Bold));

                            //Add transfer notes table to pdf document            
                            PDFDocument.Add(transferNotesTable);

                            // Ends the page so the next ticket item, or the next ticket, starts on
                            // a new page.
                            PDFDocument.NewPage();
                        }
                    }
                    catch (Exception e)
                    {
                        // Logs the ticket number and message, then rethrows with the original
                        // stack. The exception passes through GeneratePDF, so the document is not
                        // closed and no stream is returned for any ticket in the batch.
                        LogHelper.LogErrorTo4Net("Error printing Material Ticket " + ticketNo + ", error: " + e.Message);
                        throw;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }
        }
    }
}
