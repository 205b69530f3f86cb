/*
 * Builds an A4 PDF of weighbridge tickets in a MemoryStream, one page per ticket. The constructor
 * binds the document, stream and writer together. GeneratePDF then stores the company in the
 * thread-static Sender, opens the document, renders the tickets, optionally applies print
 * settings, closes the document and rewinds the stream if it was left open. Each page has a
 * two-column header table, with the logo taken from Sender beside fixed company and declaration
 * text, followed by a fixed-width Courier text block holding the ticket's fields. PadField and
 * SplitLines build that block's columns and wrapped lines by counting characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using static iTextSharp.text.BaseColorNames;
using FenbeNia;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// PDF Weighbridge Ticket
    /// </summary>
    public class PDFTicket9 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; GeneratePDF
        /// passes it to SetupPrint so print settings land in the same output.
        /// </summary>
        iTextSharp.text.pdf.PdfWriter pdfWrite;
        /// <summary>
        /// Set at the start of each GeneratePDF call and read for every ticket to get the logo URL,
        /// so it must be non-null before GenerateReportData runs; a value set on one thread is not
        /// seen on another.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        iTextSharp.text.Font titleFontBold = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font titleFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font headerFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 6, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font valueFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 6, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
        /// <summary>
        /// Courier is monospaced, so the body text built in GenerateReportData lines up in columns
        /// by character counts alone; the Helvetica fonts (9 pt titles, 6 pt headers and values)
        /// serve the header tables and helper tables.
        /// </summary>
        iTextSharp.text.Font textFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.COURIER, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// Page event handler attached to the writer in the constructor; both overrides are empty,
        /// so nothing is drawn at page start or end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }
        }

        /// <summary>
        /// The parameters arrive in left, top, right, bottom order, while iText's Document
        /// constructor takes left, right, top, bottom, which is why the arguments are reordered
        /// below. closeWriterOpen decides whether closing the document also closes the memory
        /// stream.
        /// </summary>
        public PDFTicket9(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // GetInstance links the writer to the document and the stream; it has to run before
            // PDFDocument.Open so that content added later is written into DocumentMemoryStream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When CloseStream is true the writer closes DocumentMemoryStream as the document
            // closes; when false the stream stays open so GeneratePDF can rewind it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<RollPrinterHelper.PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Sender is static per thread, so it holds the company of the latest call on this
            // thread, and the page header reads it from there.
            Sender = sender;

            // The document has to be open before GenerateReportData adds any element to it.
            PDFDocument.Open();

            GenerateReportData(data);

            if (!string.IsNullOrEmpty(printInteraction))
            {
                // Print setup goes in before Close so it is stored in the finished file. An empty
                // or null printInteraction skips it.
                SetupPrint(printInteraction, pdfWrite);
            }

            // Close finishes the PDF and flushes it into DocumentMemoryStream; no content can be
            // added after this point.
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the stream is rewound only when
            // the writer left it open; the caller can then read the PDF from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each ticket in data becomes one page: a header table, blank spacing, a fixed-width text
        /// block in one cell, then a page break. An empty list adds no content.
        /// </summary>
        void GenerateReportData(List<RollPrinterHelper.PdfTicket> data)
        {
            try
            {
                foreach (RollPrinterHelper.PdfTicket ticket in data)
                {
                    // Blank paragraph gives top spacing before each ticket's header table.
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                    // Two columns in a 40:60 ratio: company details on the left, transfer note
                    // declarations on the right.
                    iTextSharp.text.pdf.PdfPTable mainTable = PDFBase.CreateTable(new float[] { 40, 60 }, 3, 0, "none");
                    mainTable.WidthPercentage = 90;

                    // LEFT HAND SIDE OF PAGE
                    iTextSharp.text.pdf.PdfPTable leftTable = PDFBase.CreateTable(new float[] { 1 }, 0, 0, "none");
                    // The logo URL comes from the thread-static Sender; when no image comes back,
                    // a blank cell keeps the left column's first row in place.
                    iTextSharp.text.Image companyLogo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    if (companyLogo != null)
                    {
                        // ScaleToFit keeps the aspect ratio, so the logo ends up no larger than
                        // 175 by 75 points.
                        companyLogo.ScaleToFit(175f, 75f);
                        iTextSharp.text.pdf.PdfPTable imgTable = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                        iTextSharp.text.pdf.PdfPCell imgCell = new iTextSharp.text.pdf.PdfPCell(companyLogo);
                        imgCell.BorderWidth = 0f;
                        imgTable.AddCell(imgCell);
                        leftTable.AddCell(imgTable);
                    }
                    else
                    {
                        leftTable.AddCell(" ");
                    }

                    // Bold and regular chunks in one phrase let the name mix weights inside a
                    // single cell.
                    iTextSharp.text.Phrase nameAddress = new iTextSharp.text.Phrase();
                    nameAddress.Add(new iTextSharp.text.Chunk("EXAMPLE RECYCLING ", titleFontBold));
                    nameAddress.Add(new iTextSharp.text.Chunk("LIMITED", titleFont));
                    iTextSharp.text.pdf.PdfPCell headerCell1 = new iTextSharp.text.pdf.PdfPCell(nameAddress);
                    headerCell1.BorderWidth = 0f;
                    leftTable.AddCell(headerCell1);
                    leftTable.AddCell(new iTextSharp.text.Phrase("PO Box 100, Sample Works, Sample Road,\nSampletown AB1 2CD", valueFont));
                    leftTable.AddCell(new iTextSharp.text.Phrase(" ", valueFont));

                    // Nested 30:70 table puts each contact label beside its value.
                    iTextSharp.text.pdf.PdfPTable telephoneTable = PDFBase.CreateTable(new float[] { 30, 70 }, 0, 0, "none");
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("Telephone:", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("01000    000000 (10 lines)", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("Fax:", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("01000    0000000", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("E-mail:", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("office@recycling.example", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("Website:", valueFont));
                    telephoneTable.AddCell(new iTextSharp.text.Phrase("www.recycling.example", valueFont));
                    leftTable.AddCell(telephoneTable);
                    leftTable.AddCell(new iTextSharp.text.Phrase(" ", valueFont));

                    leftTable.AddCell(new iTextSharp.text.Phrase("Permit No. 00000\nWaste Carrier's Registration No. XX/XX0000XX\nVAT registration No. 000 0000 00", valueFont));

                    // RIGHT HAND SIDE OF PAGE
                    iTextSharp.text.pdf.PdfPTable rightTable = PDFBase.CreateTable(new float[] { 1 }, 0, 0, "none");
                    rightTable.AddCell(new iTextSharp.text.Phrase("Duty of Care: Controlled Waste Transfer Note", titleFontBold));
                    rightTable.AddCell(" ");
                    rightTable.AddCell(new iTextSharp.text.Phrase("Inwards", headerFont));
                    rightTable.AddCell(new iTextSharp.text.Phrase("I certify that the material below is my own property or that I have the full authority to sell it to you and that this load does not contain the following: Liquid Refridgerants (CFCs & HFCs), PCBs (other than those found in white foods and automotive shells), Asbestos, Radioactive Material or Pressurised Cylinders.", valueFont));
                    rightTable.AddCell(" ");
                    rightTable.AddCell(new iTextSharp.text.Phrase("Outwards", headerFont));
                    rightTable.AddCell(new iTextSharp.text.Phrase("I confirm receipt of goods described below. I confirm that the carrying vehicle is not overweight.", valueFont));
                    rightTable.AddCell(" ");
                    rightTable.AddCell(new iTextSharp.text.Phrase("Declaration", headerFont));
                    
                    // The 80:20 split keeps the waste hierarchy text beside the tick box label.
                    iTextSharp.text.pdf.PdfPTable declarationTable = PDFBase.CreateTable(new float[] { 80, 20 }, 0, 0, "none");
                    declarationTable.AddCell(new iTextSharp.text.Phrase("Declaration that waste heirarchy has been considered.\n(Prevention, Prepare for reuse, recycling, other recovery, disposal).", valueFont));
                    iTextSharp.text.pdf.PdfPCell checkBoxCell = new iTextSharp.text.pdf.PdfPCell();
                    checkBoxCell.BorderWidth = 0f;
                    checkBoxCell.AddElement(new iTextSharp.text.Phrase("Tick Box", valueFont));
                    declarationTable.AddCell(checkBoxCell);
                    rightTable.AddCell(declarationTable);

                    // MASTER TABLE CONTENTS
                    mainTable.AddCell(leftTable);
                    // Left is added first so it fills the 40 column and right fills the 60 column.
                    mainTable.AddCell(rightTable);

                    // ADD MASTER TABLE TO DOCUMENT
                    PDFDocument.Add(mainTable);

                    // Six blank paragraphs push the fixed-width ticket body down below the header
                    // table.
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                    // The body is one monospaced text block: each field goes through PadField to a
                    // fixed width, so a value's column is the sum of the widths before it on that
                    // line. Lines end with CRLF.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // These two lines draw a 12-column box edged with asterisks starting at column
                    // 30; the second line also carries the ticket prefix and number after six more
                    // spaces.
                    sb.Append(PadField("WEIGHBRIDGE TICKET", 30, 'L'));
                    sb.Append("*");
                    sb.Append(new string(' ', 12));
                    sb.Append("*");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 30));
                    sb.Append("*");
                    sb.Append(PadField("", 12, 'C'));
                    sb.Append("*      ");
                    string ticketPrefix = "TICKET NO:";
                    // The activity code picks the label regardless of case: "I" gives INWARDS:,
                    // "O" gives OUTBOUND:, any other code with PrintCashValues set gives PUBLIC:,
                    // and otherwise TICKET NO: stays.
                    if (ticket.OutletActivityCode.ToLower() == "i") ticketPrefix = "INWARDS:";
                    else if (ticket.OutletActivityCode.ToLower() == "o") ticketPrefix = "OUTBOUND:";
                    else if (ticket.PrintCashValues) ticketPrefix = "PUBLIC:";
                    sb.Append(PadField(ticketPrefix, 15, 'L'));
                    sb.Append(PadField(ticket.TicketNo, 15, 'L'));
                    sb.Append("\r\n");
                    sb.Append("\r\n");

                    // Account name and delivery address name share one row, each 35 columns wide;
                    // longer values are cut to 35 characters.
                    sb.Append(PadField(ticket.AccountName, 35, 'L'));
                    sb.Append(PadField(ticket.DeliveryAddressName, 35, 'L'));
                    sb.Append("\r\n");

                    // Non-empty address parts are packed into consecutive slots so blank parts
                    // leave no gaps; remaining slots stay null and print as blank columns. At most
                    // five slots fill here: four address parts plus the order contact.
                    string[] ticketDestination = new string[6];
                    int ticketDestinationCount = 0;
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                    {
                        ticketDestination[ticketDestinationCount] = ticket.DeliveryAddressLine1;
                        ticketDestinationCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                    {
                        ticketDestination[ticketDestinationCount] = ticket.DeliveryAddressLine2;
                        ticketDestinationCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                    {
                        ticketDestination[ticketDestinationCount] = ticket.DeliveryAddressLine3;
                        ticketDestinationCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                    {
                        ticketDestination[ticketDestinationCount] = ticket.DeliveryAddressPostcode;
                        ticketDestinationCount++;
                    }
                    // For orders the contact name and telephone are joined with a space into one
                    // slot.
                    if (ticket.IsOrder)
                    {
                        ticketDestination[ticketDestinationCount] = string.Format("{0} {1}", ticket.DeliveryAddressContactName, ticket.DeliveryAddressContactTel);
                        ticketDestinationCount++;
                    }

                    string[] accountLicence = new string[6];
                    int accountLicenceCount = 0;
                    if (!string.IsNullOrEmpty(ticket.AccountAddressLine1))
                    {
                        accountLicence[accountLicenceCount] = ticket.AccountAddressLine1;
                        accountLicenceCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.AccountAddressLine2))
                    {
                        accountLicence[accountLicenceCount] = ticket.AccountAddressLine2;
                        accountLicenceCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.AccountAddressLine3))
                    {
                        accountLicence[accountLicenceCount] = ticket.AccountAddressLine3;
                        accountLicenceCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.AccountAddressLine4))
                    {
                        accountLicence[accountLicenceCount] = ticket.AccountAddressLine4;
                        accountLicenceCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.AccountAddressPostcode))
                    {
                        accountLicence[accountLicenceCount] = ticket.AccountAddressPostcode;
                        accountLicenceCount++;
                    }
                    if (!string.IsNullOrEmpty(ticket.AccountNo))
                    {
                        accountLicence[accountLicenceCount] = ticket.AccountNo;
                        accountLicenceCount++;
                    }

                    // Six rows pair account slot i with destination slot i, each indented one
                    // column; PadField turns null slots into 35 spaces so the destination column
                    // keeps its position.
                    sb.Append(" ");
                    sb.Append(PadField(accountLicence[0], 35, 'L'));
                    sb.Append(PadField(ticketDestination[0], 35, 'L'));
                    sb.Append("\r\n");

                    sb.Append(" ");
                    sb.Append(PadField(accountLicence[1], 35, 'L'));
                    sb.Append(PadField(ticketDestination[1], 35, 'L'));
                    sb.Append("\r\n");

                    sb.Append(" ");
                    sb.Append(PadField(accountLicence[2], 35, 'L'));
                    sb.Append(PadField(ticketDestination[2], 35, 'L'));
                    sb.Append("\r\n");

                    sb.Append(" ");
                    sb.Append(PadField(accountLicence[3], 35, 'L'));
                    sb.Append(PadField(ticketDestination[3], 35, 'L'));
                    sb.Append("\r\n");

                    sb.Append(" ");
                    sb.Append(PadField(accountLicence[4], 35, 'L'));
                    sb.Append(PadField(ticketDestination[4], 35, 'L'));
                    sb.Append("\r\n");

                    sb.Append(" ");
                    sb.Append(PadField(accountLicence[5], 35, 'L'));
                    sb.Append(PadField(ticketDestination[5], 35, 'L'));
                    sb.Append("\r\n");

                    // Notes wrap into at most three lines of up to 30 characters; missing lines
                    // are null, and StringBuilder.Append adds nothing for a null string.
                    string[] comments = SplitLines(ticket.Notes, 30, 3);

                    sb.Append(new string(' ', 30));
                    sb.Append("Comments: ");
                    sb.Append(comments[0]);
                    sb.Append("\r\n");

                    // Forty spaces equal the 30 leading spaces plus the 10-character "Comments: "
                    // label, so wrapped lines start under the first line's text.
                    sb.Append(new string(' ', 40));
                    sb.Append(comments[1]);
                    sb.Append("\r\n");

                    sb.Append(new string(' ', 40));
                    sb.Append(comments[2]);
                    sb.Append("\r\n");

                    sb.Append(PadField("Waste Carrier ID:", 20, 'L'));
                    sb.Append(PadField(ticket.Supplierlicense, 15, 'L'));
                    sb.Append("\r\n");

                    sb.Append(PadField("VAT No:", 20, 'L'));
                    sb.Append(PadField("", 10, 'L'));
                    sb.Append("\r\n");

                    sb.Append(PadField("Vehicle Reg:", 20, 'L'));
                    sb.Append(PadField(ticket.Vehicle, 15, 'L'));
                    // Payment method follows the vehicle registration at column 35.
                    sb.Append(PadField(ticket.PaymentMethod, 15, 'L'));
                    sb.Append("\r\n");

                    sb.Append(PadField(ticket.Product, 30, 'L'));
                    // The format string begins with a literal space, so the timestamp text starts
                    // with a space; it is padded to 25 so the weight label starts at column 55 (30
                    // plus 25).
                    sb.Append(PadField(string.Format("{0: dd-MM-yyyy HH:mm:ss}", ticket.GrossWeightDateTime), 25, 'L'));
                    sb.Append(PadField("Gross", 8, 'L'));
                    // Weights are right-aligned in 8 columns so their last digits line up across
                    // the Gross, Tare and Nett rows; the unit follows, right-aligned in 5.
                    sb.Append(PadField(ticket.GrossWeight, 8, 'R'));
                    sb.Append(PadField(ticket.Unit, 5, 'R'));
                    sb.Append("\r\n");

                    sb.Append(PadField(ticket.ProductDescription, 30, 'L'));
                    sb.Append(PadField(string.Format("{0: dd-MM-yyyy HH:mm:ss}", ticket.TareWeightDateTime), 25, 'L'));
                    sb.Append(PadField("Tare", 8, 'L'));
                    sb.Append(PadField(ticket.TareWeight, 8, 'R'));
                    sb.Append(PadField(ticket.Unit, 5, 'R'));
                    sb.Append("\r\n");

                    sb.Append(PadField("EWC Code", 20, 'L'));
                    sb.Append(PadField(ticket.EWCCode, 10, 'L'));
                    // Twenty-five spaces take the place of the timestamp column (30 plus 25
                    // reaches 55), keeping Nett aligned with Gross and Tare.
                    sb.Append(new string(' ', 25));
                    sb.Append(PadField("Nett", 8, 'L'));
                    sb.Append(PadField(ticket.NetWeight, 8, 'R'));
                    sb.Append(PadField(ticket.Unit, 5, 'R'));
                    sb.Append("\r\n");

                    sb.Append(PadField(ticket.EWCDescription, 30, 'L'));
                    sb.Append("\r\n");

                    sb.Append(PadField("SIC Code:", 20, 'L'));
                    sb.Append(PadField(ticket.SICCode, 10, 'L'));
                    sb.Append("\r\n");

                    // These strings stay empty unless PrintCashValues is set, in which case the
                    // four cash rows print only their leading spaces.
                    string unitPrice = "";
                    string nett = "";
                    string vatt = "";
                    string gross = "";
                    if(ticket.PrintCashValues)
                    {
                        // Each cash row is a 9-character label plus an 11-character right-aligned
                        // amount with the pound sign removed, 20 columns starting at column 55
                        // under the weight columns. A null or empty PPU prints as blank.
                        unitPrice = "P/Tonne  " + PadField((string.IsNullOrEmpty(ticket.PPU) ? "" : ticket.PPU).Replace("£", ""), 11, 'R');
                        nett =      "Nett     " + PadField(ticket.PaymentNett.Replace("£", ""), 11, 'R');
                        vatt =      "VATT     " + PadField(ticket.PaymentVatt.Replace("£", ""), 11, 'R');
                        gross =     "Total    " + PadField(ticket.PaymentGross.Replace("£", ""), 11, 'R');
                    }

                    sb.Append(PadField("Waste Transfer No.", 20, 'L'));
                    sb.Append(PadField(ticket.SkipTicketNo, 10, 'L'));
                    // Label and number take 30 columns, so 25 spaces bring the unit price to
                    // column 55.
                    sb.Append(new string(' ', 25) + unitPrice);
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 55) + nett);
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 55) + vatt);
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 55) + gross);
                    sb.Append("\r\n");

                    sb.Append("\r\n");

                    sb.Append("Received Payment For The Materials Above Of Which I Am The Rightful Owner\r\n");
                    sb.Append("       Or On Behalf Of The Owner With His Knowledge And Consent\r\n");
                    sb.Append("\r\n");
                    sb.Append("\r\n");

                    // Received By is padded to 40 so Signature starts at column 40.
                    sb.Append(PadField("Received By", 40, 'L'));
                    sb.Append("Signature");
                    sb.Append("\r\n");
                    sb.Append("\r\n");
                    sb.Append("\r\n");

                    sb.Append("       A Tally Roll Record of This Transaction Will Be Kept For Six Months\r\n");

                    // The whole body goes into one cell as a single Phrase, so its line breaks and
                    // spaces are kept and the Courier columns stay aligned; 90% width matches the
                    // header table.
                    iTextSharp.text.pdf.PdfPTable contentTable = PDFBase.CreateTable(new float[] { 1 }, 0, 0, "none");
                    contentTable.WidthPercentage = 90;
                    contentTable.AddCell(new iTextSharp.text.Phrase(sb.ToString(), textFont));

                    PDFDocument.Add(contentTable);

                    // Each ticket ends with a page break, so the next ticket starts on a fresh
                    // page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs, the remaining tickets are not rendered and the
                // exception is passed on to the caller.
                string msg = ex.Message;
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Builds a two-column table, 98% wide, with the key in the bold header font and the value
        /// in the normal value font; keyWidth and valueWidth act as relative column widths. The
        /// caller adds the returned table.
        /// </summary>
        iTextSharp.text.pdf.PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            iTextSharp.text.pdf.PdfPTable table = PDFBase.CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.NO_BORDER;

            table.AddCell(new iTextSharp.text.Phrase(key, headerFont));
            table.AddCell(new iTextSharp.text.Phrase(value, valueFont));
            
            return table;
        }

        /// <summary>
        /// Single-column counterpart of AddKeyValue: one cell holding value in the given font, 98%
        /// wide.
        /// </summary>
        iTextSharp.text.pdf.PdfPTable AddSingleText(string value, iTextSharp.text.Font font)
        {
            iTextSharp.text.pdf.PdfPTable table = PDFBase.CreateTable(new float[] { 100 }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 100 });
            table.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.NO_BORDER;

            table.AddCell(new iTextSharp.text.Phrase(value, font));
            
            return table;
        }

        /// <summary>
        /// Pads or cuts a value to exactly padding characters, with null counted as empty; longer
        /// values are truncated from the right. 'L' pads on the right, 'R' on the left, and any
        /// other character centres. Centring example: "AB" to 7 gives pad 2, so "AB  ", then 3
        /// spaces in front, "   AB  "; an odd surplus puts the extra space on the left.
        /// </summary>
        string PadField(string field, int padding, char align='L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding) return field.Substring(0, padding);

            if(align == 'L') return field + new string(' ', padding - field.Length);
            else if(align == 'R') return new string(' ', padding - field.Length) + field;

            // CENTER
            int pad = (padding - field.Length) / 2;
            field = field + new string(' ', pad);
            return new string(' ', padding - field.Length) + field;
        }

        /// <summary>
        /// Strips trailing zeros only from values containing a decimal point, then removes a
        /// dangling point. Examples: "12.500" becomes "12.5", "10.0" becomes "10", and "100" is
        /// unchanged because it has no point.
        /// </summary>
        string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
            {
                field = field.Substring(0, field.Length - 1);
            }

            if (field.EndsWith(".")) field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// Word-wraps field into an array of exactly maxLines entries; unused entries stay null,
        /// and a null or empty field returns all nulls. Text beyond maxLines lines is dropped.
        /// </summary>
        string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int lineCount = 0;
            string[] data = new string[maxLines];
            if (string.IsNullOrEmpty(field)) return data;

            // A leading ", " is removed, newlines become spaces, and outer whitespace is trimmed
            // before wrapping.
            if (field.StartsWith(", ")) field = field.Substring(2);
            field = field.Replace("\n", " ").Trim();
            while (field.Length > 0 && lineCount < maxLines)
            {
                // Each pass takes up to maxLength characters. If the rest fits, it becomes the
                // last line; otherwise the chunk is cut at its last space, or hard-cut at
                // maxLength when it has none. Example with 30: "Load of mixed scrap metal from
                // site yard" gives "Load of mixed scrap metal", then "from site yard".
                string str = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    data[lineCount] = str;
                    field = "";
                }
                else
                {
                    data[lineCount] = str.Contains(' ') ? str.Substring(0, str.LastIndexOf(' ')) : str;
                    // Removing exactly the emitted length and trimming the leading space makes the
                    // next line start on a word.
                    field = field.Substring(data[lineCount].Length).TrimStart();
                }
                lineCount++;
            }

            return data;
        }
    }
}
