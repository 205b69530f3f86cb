/*
 * Lays out landscape A4 driver worksheets as a PDF in memory, one section per vehicle schedule.
 * GeneratePDF opens the document, GenerateReportData writes the sections, and closing the document
 * finishes the output. Each section has a vehicle header table, a nine-column job table and a
 * signature table. The job table is split across pages by a row limit that shrinks as the
 * estimated address text on the page grows. The nested page event class adds the title at the top
 * of every page and draws the date, page number, link and grey rule at the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Holds the iTextSharp document, writer and memory stream together, so a single instance
    /// produces a single PDF; GeneratePDF opens and closes the document, so a second call on the
    /// same instance has nothing fresh to write into.
    /// </summary>
    public  class PDFVehicleScheduleTicketsReport26 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; it carries the
        /// page events and the CloseStream setting.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;


        /// <summary>
        /// The Document constructor takes margins as left, right, top, bottom, so the padding
        /// arguments are passed in a different order from the parameter list.
        /// </summary>
        public PDFVehicleScheduleTicketsReport26(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event handler is attached before Open, so OnStartPage also runs for the
            // first page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When false, closing the document leaves the memory stream open, so the caller can
            // rewind it and read the PDF.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Open must come before any content is added, and Close writes out the remaining PDF data
        /// to the stream before it is returned.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            PDFDocument.Open();

            //generate the report
            GenerateReportData(data);

            PDFDocument.Close();
            // The stream is rewound only when the writer left it open; setting Position on a
            // closed MemoryStream would throw.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// For each schedule, writes the header table and the job rows with their page breaks, then
        /// the signature table, and starts a new page before the next schedule.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
                //schedule copies loop
                foreach (ScheduleDetails schedule in schedules)
                {
                    // Counts the jobs written for this schedule, so the page-full check can tell
                    // whether the job just added was the last one.
                    var total = 0;
                    // Starting row limit for one page of the job table; it is lowered when the
                    // address estimate runs over budget and set back to 9 after every page break.
                    int maxPerPage = 9;
                    var _headFont1 = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                    var _cellFont1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                    // Eight columns hold four label and value pairs per row, so the sixteen cells
                    // below fill exactly two rows.
                    PdfPTable headerTable = CreateTable(new float[8], 5f, 0.8f, "black");
                    headerTable.WidthPercentage = 98f;
                    headerTable.SetWidths(new float[] { 5, 10f, 5, 10f, 5, 10f, 5, 10f });
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    headerTable.AddCell(new Phrase("Vehicle Registration", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase(schedule.Vehicle, _cellFont1));

                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    headerTable.AddCell(new Phrase("Date: ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase(schedule.Date, _cellFont1));

                    headerTable.AddCell(new Phrase("Start Time: ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // Empty value cells still take up a cell, which keeps the label and value
                    // pairs lined up in their columns.
                    headerTable.AddCell(new Phrase("", _cellFont1));

                    headerTable.AddCell(new Phrase("Start (Mileage): ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase("", _cellFont1));

                    headerTable.AddCell(new Phrase("Driver's Name: ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase(schedule.Driver, _cellFont1));

                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    headerTable.AddCell(new Phrase("Based at: ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase("", _cellFont1));

                    headerTable.AddCell(new Phrase("Finish Time: ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase("", _cellFont1));

                    headerTable.AddCell(new Phrase("Finish (Mileage): ", _headFont1));
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTable.AddCell(new Phrase("", _cellFont1));

                    PDFDocument.Add(headerTable);
                    // A blank paragraph leaves a gap between the header table and the job table.
                    PDFDocument.Add(new Paragraph(" "));

                    
                    // Nine relative widths, matching the nine header cells written by
                    // AddTableHeaders and the nine cells added for each job below.
                    PdfPTable rsT = CreateTable(new float[] { 8, 20, 8, 8, 15, 20, 10, 10 , 10}, 5f, 0.4f, "black");
                    rsT.WidthPercentage = 98f;
                    AddTableHeaders(rsT, _headFont1);

                    int rowCounter = 1;
                    // Rows in the job table for the current page, reset to zero after each page
                    // break.
                    int tableCounter = 0;
                    // Running estimate of printed address lines on the current page, compared with
                    // maxChars * maxPerPage below.
                    int addressLines = 0;

                    foreach (JobItem row in schedule.Jobs)
                    {
                        // Lengths of the outlet name and address fields, with a null field counted
                        // as zero.
                        int[] outlets =
                        {
                             row.OutletName==null ? 0: row.OutletName.Length,
                             row.OutletAddressLine1 ==null ? 0: row.OutletAddressLine1.Length,
                             row.OutletAddressLine2==null ? 0: row.OutletAddressLine2.Length,
                             row.OutletAddressLine3==null ? 0:row.OutletAddressLine3.Length,
                             row.OutletAddressPostcode ==null?0:row.OutletAddressPostcode.Length
                        };

                        // Lengths of the delivery fields; DeliveryAddressName is counted here as
                        // well.
                        int[] deliveries =
                        {
                            row.AccountName==null?0:row.AccountName.Length,
                             row.DeliveryAddressName==null?0:row.DeliveryAddressName.Length,
                            row.DeliveryAddressLine1 ==null ? 0:row.DeliveryAddressLine1.Length,
                            row.DeliveryAddressLine2 ==null ? 0:row.DeliveryAddressLine2.Length,
                            row.DeliveryAddressLine3 ==null ? 0:row.DeliveryAddressLine3.Length,
                            row.DeliveryAddressPostcode ==null ? 0:row.DeliveryAddressPostcode.Length

                        };

                        var newtotal = 0;
                        var newtotal2 = 0;
                        // Estimated lines allowed per row; with the starting limit of 9 rows, the
                        // page budget is 6 * 9 = 54 lines.
                        int maxChars = 6;
                        int charsPerRow = 15;

                        // A field longer than 15 characters counts chars / 15 lines by integer
                        // division, so 16 gives 1, 30 gives 2 and 40 gives 2; a field of 1 to 15
                        // counts 1, and an empty or null field counts 0.
                        foreach (int chars in outlets)
                        {
                            if (chars > charsPerRow)
                            {
                                var row_chars = chars / charsPerRow;

                                for (int i = 0; i < row_chars; i++)
                                {
                                    newtotal = newtotal + 1;
                                }
                            }
                            else if (chars > 0)
                            {
                                newtotal++;
                            }
                        }
                        foreach (int chars in deliveries)
                        {
                            if (chars > charsPerRow)
                            {
                                var row_chars = chars / charsPerRow;

                                for (int i = 0; i < row_chars; i++)
                                {
                                    newtotal2 = newtotal2 + 1;
                                }
                            }
                            else if (chars > 0)
                            {
                                newtotal2++;
                            }
                        }
                        // Both addresses go into the same table row, so only the larger of the two
                        // estimates is added to the page total.
                        if (newtotal > newtotal2)
                        {
                            addressLines = addressLines + newtotal;
                        }
                        else
                        {
                            addressLines = addressLines + newtotal2;
                        }

                        // If the page total passes the budget, the row limit drops by total /
                        // budget; for example 60 lines against 6 * 9 = 54 gives 1, so maxPerPage
                        // becomes 8. The next job then checks against 48, so 66 lines lowers it
                        // again to 7.
                        if (addressLines > (maxChars * maxPerPage))
                        {
                            var overflowrows = addressLines / (maxChars * maxPerPage);

                            maxPerPage = maxPerPage - overflowrows;
                        }

                        // Catches the case where a lowered limit is now at or below the rows
                        // already on the page: the current table is written out before this job is
                        // added.
                        if (tableCounter >= maxPerPage)
                        {
                            //add current table

                            PDFDocument.Add(rsT);
                            //add new page
                            PDFDocument.NewPage();

                            // Counters go back to a fresh page; the same PdfPTable object is then
                            // emptied and reused, so rows already written are not repeated.
                            maxPerPage = 9;
                            tableCounter = 0;
                            addressLines = 0;
                            

                            //add headers to new table and page
                            rsT.Rows.Clear();
                            // The vehicle header table is added again so every page of a schedule
                            // repeats it, after the title that OnStartPage adds to the new page.
                            PDFDocument.Add(headerTable);

                            AddTableHeaders(rsT, _headFont1);
                        }


                        rsT.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        rsT.AddCell(new Phrase(row.TicketNo.ToString(), _cellFont1));
                        rsT.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        // For activity code Q the outlet address goes in the Collection Point
                        // column and the delivery address in Disposal Point; every other code
                        // swaps them. The middle three cells are the same in both branches.
                        if (row.ActivityCode.Trim() == "Q")
                        {
                            // Address parts are joined with newlines; C# concatenation turns a
                            // null part into an empty string, which leaves a blank line in the
                            // cell.
                            rsT.AddCell(new Phrase(row.OutletName + "\n" + row.OutletAddressLine1 + "\n" + row.OutletAddressLine2 + "\n" + row.OutletAddressLine3 + "\n" + row.OutletAddressPostcode, _cellFont1));

                            if (row.Products != null)
                            {
                                // Product codes are joined with a backslash separator on the first
                                // line and descriptions on the second, so codes A and B print as
                                // "A \ B".
                                rsT.AddCell(new Phrase(string.Join(" \\ ", row.Products.Select(a => a.Code).ToArray()) + "\r\n" + string.Join(" \\ ", row.Products.Select(a => a.Description).ToArray()), _cellFont1));
                            }
                            else
                            {
                                rsT.AddCell(new Phrase(row.Product + "\r\n" + row.ProductDescription, _cellFont1));
                            }
                            
                            rsT.AddCell(new Phrase(row.SkipNo, _cellFont1));
                            rsT.AddCell(new Phrase(row.EwcCode + "\r\n" + row.WasteTypeDescription, _cellFont1));

                            rsT.AddCell(new Phrase(row.AccountName + "\n" + row.DeliveryAddressLine1 + "\n" + row.DeliveryAddressLine2 + "\n" + row.DeliveryAddressLine3 + "\n" + row.DeliveryAddressPostcode, _cellFont1));
                        }
                        else
                        {
                            rsT.AddCell(new Phrase(row.AccountName + "\n" + row.DeliveryAddressLine1 + "\n" + row.DeliveryAddressLine2 + "\n" + row.DeliveryAddressLine3 + "\n" + row.DeliveryAddressPostcode, _cellFont1));

                            if (row.Products != null)
                            {
                                rsT.AddCell(new Phrase(string.Join(" \\ ", row.Products.Select(a => a.Code).ToArray()) + "\r\n" + string.Join(" \\ ", row.Products.Select(a => a.Description).ToArray()), _cellFont1));
                            }
                            else
                            {
                                rsT.AddCell(new Phrase(row.Product + "\r\n" + row.ProductDescription, _cellFont1));
                            }

                            rsT.AddCell(new Phrase(row.SkipNo, _cellFont1));
                            rsT.AddCell(new Phrase(row.EwcCode + "\r\n" + row.WasteTypeDescription, _cellFont1));

                            rsT.AddCell(new Phrase(row.OutletName + "\n" + row.OutletAddressLine1 + "\n" + row.OutletAddressLine2 + "\n" + row.OutletAddressLine3 + "\n" + row.OutletAddressPostcode, _cellFont1));
                        }
                        
                        // These two empty cells fall under the Weight and Time for Round Trip
                        // headers, and Type fills the last column.
                        rsT.AddCell(new Phrase(""));
                        rsT.AddCell(new Phrase(""));
                        rsT.AddCell(new Phrase(row.Type, _cellFont1));

                        rowCounter++;
                        tableCounter++;
                        total++;

                        // The row limit is reached, so the page breaks now instead of at the next
                        // job; the break is skipped when this was the last job, which avoids a
                        // trailing page holding only headers. If the limit was lowered below
                        // tableCounter, the modulo is not zero, and the check at the top of the
                        // next job does the break.
                        if (tableCounter % maxPerPage == 0)
                        {
                            //the page is full, so go straight to a new page
                            if (!(schedule.Jobs.Count == total))
                            {
                                //add current table
                                PDFDocument.Add(rsT);
                                //add new page
                                PDFDocument.NewPage();

                                maxPerPage = 9;
                                tableCounter = 0;
                                addressLines = 0;

                                //add headers to new table and page
                                rsT.Rows.Clear();
                                PDFDocument.Add(headerTable);

                                AddTableHeaders(rsT, _headFont1);
                            }

                        }


                    }

                    // Writes the rows left over since the last page break, or the whole table when
                    // no break happened.
                    PDFDocument.Add(rsT);

                    
                    PDFDocument.Add(new Paragraph(" "));
                    // Four columns of widths 10, 40, 10 and 40 give two label and blank pairs per
                    // row, so the eight cells fill two rows.
                    var signtable = CreateTable(new float[4], 5f, 0.8f, "black");
                    signtable.WidthPercentage = 98f;
                    signtable.SetWidths(new float[] { 10, 40, 10, 40 });

                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    signtable.AddCell(new Phrase("Drivers Signature: ", _headFont1));
                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signtable.AddCell(new Phrase("", _cellFont1));

                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    signtable.AddCell(new Phrase("Litres Drawn: ", _headFont1));
                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signtable.AddCell(new Phrase("", _cellFont1));

                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    signtable.AddCell(new Phrase("Fuel Drawn At: ", _headFont1));
                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signtable.AddCell(new Phrase("", _cellFont1));

                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    signtable.AddCell(new Phrase("Miles Derv. ", _headFont1));
                    signtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signtable.AddCell(new Phrase("", _cellFont1));
                    PDFDocument.Add(signtable);

                    // Last() returns the final list element, and the comparison is by reference,
                    // so a page break comes only between schedules. If the final object also
                    // appears earlier in the list, that earlier section gets no page break after
                    // it.
                    if(schedule != schedules.Last())
                    {
                        PDFDocument.NewPage();
                    }
                }
        }

        /// <summary>
        /// Writes the nine column titles in the same order as the cells of each job row. It is
        /// called again after each page break because clearing the rows also removes these titles.
        /// </summary>
        private void AddTableHeaders(PdfPTable _results, Font _headFont)
        {
            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            _results.AddCell(new Phrase("Ticket No.", _headFont));
            _results.AddCell(new Phrase("Collection Point", _headFont));

            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            _results.AddCell(new Phrase("Container Type", _headFont));
            _results.AddCell(new Phrase("Container ID", _headFont));
            _results.AddCell(new Phrase("Waste EWC", _headFont));

            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            _results.AddCell(new Phrase("Disposal Point", _headFont));

            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            _results.AddCell(new Phrase("Weight", _headFont));
            _results.AddCell(new Phrase("Time for Round Trip", _headFont));
            _results.AddCell(new Phrase("EX/DEL/COL", _headFont));
        }
        

        //this event fires for each page (this is where you can have a page header & footer)
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
        {

            /// <summary>
            /// Runs as each page starts, before any content from GenerateReportData, so every page
            /// begins with a spacer line and the title. The style value 5 is BOLD (1) plus
            /// UNDERLINE (4).
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                Font _pageHeadFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                Phrase spacer = new Phrase("\r\n",_pageHeadFont);
                document.Add(spacer);
                Phrase t = new Phrase("Drivers Worksheet", FontFactory.GetFont(FontFactory.HELVETICA, 13, 5, BaseColor.BLACK));

                document.Add(t);
            }




            //this is where the footer is sorted out
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                //first create a content byte object from the pdf doc and the pdf writer object
                PdfContentByte cb = writer.DirectContent;
                ColumnText ct = new ColumnText(cb);
                ct = new ColumnText(cb);
                
                //get a content byte for the 'writer' (the actual writer which the pdf is assigned to)
                PdfContentByte cb2 = writer.DirectContent;
                // Footer text is drawn directly on the page at absolute coordinates, outside the
                // page margins, 10 points from the bottom edge.
                cb2.BeginText();

                //configure the position of the written text
                cb2.SetTextMatrix(20, 10);

                //instatiate the basefont (using Helvitica just for the footer, but the base font is the same as specified elsewhere in the system)
                //cp1252 == WinAnsiEncoding
                BaseFont bfFooter = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);

                // The date uses the current culture's short date format at the time the page ends.
                cb2.SetFontAndSize(bfFooter, 7);
                // put the text into the footer
                cb2.ShowText("Created : " + System.DateTime.Now.ToShortDateString());

                cb2.EndText();

                //get a content byte for the 'writer' (the actual writer which the pdf is assigned to)
                PdfContentByte cb3 = writer.DirectContent;
                cb3.BeginText();

                //set the position to draw page X of Y, Y must be the same as when drawn initially
                cb3.SetTextMatrix(document.PageSize.Width - 60, 10);

                cb3.SetFontAndSize(bfFooter, 7);
                int pageN = writer.PageNumber;
                cb3.ShowText("Page : " + writer.PageNumber.ToString());

                cb3.EndText();

                PdfContentByte cb4 = writer.DirectContent;
                cb4.BeginText();

                cb4.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);

                cb4.SetFontAndSize(bfFooter, 7);

                // Centre minus 120, so x = 301 on landscape A4; the link area below starts at the
                // same x.
                cb4.ShowText(CopyRightText);

                cb4.EndText();

                PdfAction action = new PdfAction(new Uri(CopyRightUrl));

                cb4.SetAction(action, (document.PageSize.Width / 2) - 120, 5, (document.PageSize.Width / 2) + 150, 15);

                // The rectangle is one point high, from y = 24 to 25, and runs 10 points in from
                // each side, so it draws a thin grey rule above the footer text.
                Rectangle recLine = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                recLine.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(recLine);
            }

        } // itsEvents class
    }
}
