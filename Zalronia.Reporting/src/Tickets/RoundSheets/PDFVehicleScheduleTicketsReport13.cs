using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport13 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        /// <summary>
        /// The writer for this instance's document; the page event handler draws footers through
        /// the writer it receives.
        /// </summary>
        private PdfWriter pdfWrite;

        // Create a BaseColor for the text color
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// iText's Document takes margins in left, right, top, bottom order, which differs from the
        /// parameter order here. closeWriterOpen becomes CloseStream: true lets the writer close
        /// the memory stream when the document closes, and false keeps it open.
        /// </summary>
        public PDFVehicleScheduleTicketsReport13(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // A closed MemoryStream cannot have its position set, so only an open stream is
            // rewound, letting the caller read it from the start.
            if (!this.CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Generate the report data
        /// </summary>
        /// <param name="schedules"></param>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            
            // Each schedule builds its own info block, jobs table and counters, so pagination
            // state does not carry from one schedule to the next.
            foreach (ScheduleDetails schedule in schedules)
            {
                int itemPerPage = 9;
                
                iTextSharp.text.Font regFontSmall = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);                
                iTextSharp.text.Font fontSmall = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                // The four columns take relative widths 5:10:5:10 and hold label/value pairs, so
                // the eight cells below fill two rows: driver and collection number, then vehicle
                // and supply date. The same table object is added again at the top of each
                // continuation page.
                PdfPTable table = CreateTable(new float[4], 5f, 0f, "none");
                table.SetWidths(new float[] { 5f, 10f, 5f, 10f });

                // AddCell(Phrase) copies DefaultCell's settings when it creates the cell, so
                // alignment is switched before each cell: labels right-aligned against their
                // values, values left-aligned.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Driver's Name: ", regFontSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(schedule.Driver, fontSmall));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Collection No: ", regFontSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("", fontSmall));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Vehicle Reg No: ", regFontSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(schedule.Vehicle, fontSmall));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Supply Date: ", regFontSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(schedule.Date, fontSmall));

                PDFDocument.Add(table);

                PdfPTable mainTable = CreateTable(new float[] { 8f, 8f, 25f, 20f, 15f, 7f, 20f }, 5f, 0.4f, "black");
                mainTable.WidthPercentage = 98;                
                

                AddTableHeaders(mainTable, regFontSmall);

                // counter numbers jobs across the whole schedule and is never reset. itemsOnPage
                // and headerCount belong to the current page and reset at each break.
                // totalItemsOnPage counts every job written for this schedule.
                int counter = 1;
                int itemsOnPage = 0;
                int totalItemsOnPage = 0;
                int headerCount = 0;
                

                foreach (JobItem ticket in schedule.Jobs)
                {
                    int[] lengthsOutlets = { ticket.OutletName?.Length ?? 0, ticket.OutletAddressLine1?.Length ?? 0, ticket.OutletAddressLine2?.Length ?? 0, ticket.OutletAddressLine3?.Length ?? 0, ticket.OutletAddressPostcode?.Length ?? 0 };
                    int[] lengthsAccounts = { ticket.AccountName?.Length ?? 0, ticket.DeliveryAddressName?.Length ?? 0, ticket.DeliveryAddressLine1?.Length ?? 0, ticket.DeliveryAddressLine2?.Length ?? 0, ticket.DeliveryAddressLine3?.Length ?? 0, ticket.DeliveryAddressPostcode?.Length ?? 0 };
                    
                    int totalOutletsHeaders = 0;
                    int totalAccountsHeaders = 0;
                    // The line budget assumes about 6 lines per table entry and about 15
                    // characters per line of an address cell.
                    int linesPerTableEntry = 6;
                    int charsPerLine = 15;

                    // A field longer than 15 characters counts length/15 lines, rounded down: 16
                    // to 29 characters count 1 and 30 to 44 count 2. A shorter non-empty field
                    // counts 1, and a null or empty one counts 0.
                    foreach (int length in lengthsOutlets)
                    {
                        if (length > charsPerLine)
                        {
                            int fieldLines = length / charsPerLine;
                            for (int i = 0; i < fieldLines; i++)
                            {
                                totalOutletsHeaders += 1;
                            }
                        }
                        else if (length > 0)
                        {
                            totalOutletsHeaders += 1;
                        }
                    }

                    foreach (int length in lengthsAccounts)
                    {
                        if (length > charsPerLine)
                        {
                            int fieldLines = length / charsPerLine;
                            for (int i = 0; i < fieldLines; i++)
                            {
                                totalAccountsHeaders += 1;
                            }
                        }
                        else if (length > 0)
                        {
                            totalAccountsHeaders += 1;
                        }
                    }

                    // The row is as tall as its taller address cell, so only the larger of the two
                    // estimates is added to the page's running line total.
                    if (totalOutletsHeaders > totalAccountsHeaders) { headerCount += totalOutletsHeaders; }
                    else { headerCount += totalAccountsHeaders; }

                    // When the running total exceeds 6 lines per allowed job, the cap drops by the
                    // number of whole budgets the total covers. Example: with the cap at 9 the
                    // budget is 54; a total of 60 gives 60/54 = 1, so the cap becomes 8 and the
                    // next check uses 48.
                    if (headerCount > (linesPerTableEntry * itemPerPage))
                    {
                        int pagesOver = headerCount / (linesPerTableEntry * itemPerPage);
                        itemPerPage -= pagesOver;
                    }

                    // This check runs before the job is added. If the page already holds as many
                    // jobs as the current cap, the filled table is written, a new page starts and
                    // the counters reset. Rows.Clear() also removes the heading row, so the info
                    // block and the headings are added again before any job rows.
                    if (itemsOnPage >= itemPerPage)
                    {
                        this.PDFDocument.Add(mainTable);
                        this.PDFDocument.NewPage();

                        

                        itemPerPage = 9;
                        itemsOnPage = 0;
                        headerCount = 0;

                        mainTable.Rows.Clear();
                        this.PDFDocument.Add(table);
                        AddTableHeaders(mainTable, regFontSmall);
                    }
                    

                    // Both branches below add exactly seven cells per job, in the column order of
                    // AddTableHeaders. A row with any other count would shift later cells into the
                    // wrong columns.
                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    mainTable.AddCell(new Phrase(counter.ToString(), fontSmall));
                    mainTable.AddCell(new Phrase(ticket.TicketNo.ToString(), fontSmall));                                        

                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // Activity code "Q" puts the outlet in Collect From and the account's delivery
                    // address in Deliver To; any other code swaps the two. Null address parts join
                    // as empty lines.
                    if (ticket.ActivityCode.Trim() == "Q")
                    {
                        mainTable.AddCell(new Phrase(ticket.OutletName + "\n" + ticket.OutletAddressLine1 + "\n" + ticket.OutletAddressLine2 + "\n" + ticket.OutletAddressLine3 + "\n" + ticket.OutletAddressPostcode, fontSmall));
                        mainTable.AddCell(new Phrase(ticket.AccountName + "\n" + ticket.DeliveryAddressLine1 + "\n" + ticket.DeliveryAddressLine2 + "\n" + ticket.DeliveryAddressLine4 + "\n" + ticket.DeliveryAddressPostcode, fontSmall));
                    }
                    else
                    {
                        mainTable.AddCell(new Phrase(ticket.AccountName + "\n" + ticket.DeliveryAddressLine1 + "\n" + ticket.DeliveryAddressLine2 + "\n" + ticket.DeliveryAddressLine4 + "\n" + ticket.DeliveryAddressPostcode, fontSmall));
                        mainTable.AddCell(new Phrase(ticket.OutletName + "\n" + ticket.OutletAddressLine1 + "\n" + ticket.OutletAddressLine2 + "\n" + ticket.OutletAddressLine3 + "\n" + ticket.OutletAddressPostcode, fontSmall));
                    }


                    // With a product list, the codes joined by " \ " form the first line and the
                    // descriptions the second, and Qty is the sum over all products. For example,
                    // codes A1 and B2 give "A1 \ B2". Without a list, the single Product,
                    // ProductDescription and Qty fields are used.
                    if (ticket.Products != null)
                    {
                        mainTable.AddCell(new Phrase(String.Join(" \\ ", ticket.Products.Select(a => a.Code).ToArray())
                        + "\r\n" + String.Join(" \\ ", ticket.Products.Select(a => a.Description).ToArray()), fontSmall));
                        mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        mainTable.AddCell(new Phrase(ticket.Products.Sum(a => a.Qty).ToString(), fontSmall));
                        mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    }
                    else
                    {
                        mainTable.AddCell(new Phrase(ticket.Product + "\r\n" + ticket.ProductDescription, fontSmall));
                        mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        mainTable.AddCell(new Phrase(ticket.Qty.ToString(), fontSmall));
                        mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    }

                    mainTable.AddCell(new Phrase(ticket.Notes, fontSmall));
                    counter++;
                    itemsOnPage++;
                    totalItemsOnPage++;

                    // After a job is added, a break happens once the page reaches its cap, unless
                    // this was the schedule's last job, so no empty table is started on a new
                    // page. Example: with 9 jobs and a cap of 9, 9 % 9 == 0 on the ninth job, but
                    // Count equals 9, so there is no break.
                    if (itemsOnPage % itemPerPage == 0 && schedule.Jobs.Count != totalItemsOnPage)
                    {
                            this.PDFDocument.Add(mainTable);
                            this.PDFDocument.NewPage();
                            itemPerPage = 9;
                            itemsOnPage = 0;
                            headerCount = 0;

                            mainTable.Rows.Clear();
                            this.PDFDocument.Add(table);
                            AddTableHeaders(mainTable, regFontSmall);
                    }
                }                

                this.PDFDocument.Add(mainTable);                

                // No page break follows the final schedule, so the document does not end on a
                // blank page.
                if (schedule != schedules.Last())
                {
                    this.PDFDocument.NewPage();
                }
            }

            
        }

        /// <summary>
        /// Appends the seven column headings as cells and must run again after every Rows.Clear().
        /// The alignments match the data cells: numbers and Qty centred, text left.
        /// </summary>
        private void AddTableHeaders(PdfPTable _results, iTextSharp.text.Font _headFont)
        {
            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            _results.AddCell(new Phrase("Load No", _headFont));
            _results.AddCell(new Phrase("Job No", _headFont));
            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            _results.AddCell(new Phrase("Collect From", _headFont));
            _results.AddCell(new Phrase("Deliver To", _headFont));
            _results.AddCell(new Phrase("Product", _headFont));
            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            _results.AddCell(new Phrase("Qty", _headFont));
            _results.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            _results.AddCell(new Phrase("Driver Instructions", _headFont));
        }

        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Content added to the document here goes into the page's flow, so the blank line and
            /// the bold underlined title sit above everything else on the page.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                iTextSharp.text.Font fontSmall = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                document.Add(new Phrase("\r\n", fontSmall));

                document.Add(new Phrase("SAMPLE QUARRY CO DRIVER'S DAILY WORKSHEET", FontFactory.GetFont("Helvetica", 13, Font.BOLD | Font.UNDERLINE, BaseColor.BLACK)));
            }

            /// <summary>
            /// Draws on the writer's direct content rather than the document flow, so the footer
            /// does not push body text. The notice is set in the column from (30, 40) to (540, 100)
            /// with 10-point leading. The bottom margin has to leave that area clear, or the notice
            /// and the body overlap.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                ColumnText ct = new ColumnText(cb);

                ct = new ColumnText(cb);
                ct.SetSimpleColumn(new Phrase("ANY LOADS THAT ARE GOING TO BE DROPPED FROM YOUR WORK SHEET HAVE TO BE NOTIFIED TO TRANSPORT IMMEDIATELY BEFORE THE END OF THE DAY.\r\nTELEPHONE NUMBER   01632 960000 - ALEX\r\n\r\nANY CHARGES OR COSTS INCURRED DUE TO DELIVERIES NOT BEING MADE WILL BE PASSED DIRECTLY TO THE RELEVANT HAULIER.",
                    FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)), 30, 40, 540, 100, 10, iTextSharp.text.Element.ALIGN_LEFT);
                ct.Go();



                PdfContentByte cbCreated = writer.DirectContent;
                cbCreated.BeginText();
                cbCreated.SetTextMatrix(20, 10);

                BaseFont bf = BaseFont.CreateFont(FontFactory.HELVETICA, BaseFont.CP1252, false);
                cbCreated.SetFontAndSize(bf, 7);
                cbCreated.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cbCreated.EndText();

                PdfContentByte cbPage = writer.DirectContent;
                cbPage.BeginText();
                cbPage.SetTextMatrix(document.PageSize.Width - 60f, 10);

                cbPage.SetFontAndSize(bf, 7);
                int intPageNum = writer.PageNumber;
                cbPage.ShowText("Page : " + writer.PageNumber);
                cbPage.EndText();

                PdfContentByte cbCopyright = writer.DirectContent;
                cbCopyright.BeginText();
                cbCopyright.SetTextMatrix(((document.PageSize.Width / 2) - 120), 10);

                cbCopyright.SetFontAndSize(bf, 7);
                cbCopyright.ShowText(CopyRightText);
                cbCopyright.EndText();

                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cbCopyright.SetAction(action, ((document.PageSize.Width / 2) - 120), 5, ((document.PageSize.Width / 2) + 150), 15);

                // A band 1 point high between y 24 and 25, inset 10 points from each side and
                // filled light grey, forms a rule above the footer lines.
                Rectangle rectangle = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                rectangle.BackgroundColor = BaseColor.LIGHT_GRAY;

                document.Add(rectangle);
            }
        }


    }
}
