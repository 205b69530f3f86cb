/*
 * Builds a PDF waste transfer note in memory with iTextSharp, one form block per report item, and
 * returns the rewound stream. GeneratePDF stores the sender in a thread-static field, opens the
 * document, lets GenerateReportData add each item's tables and text, and then closes it.
 * GenerateReportData rebuilds the top and bottom layout tables for each item through
 * GenerateMainTable and GenerateMainBottomTable, which reset shared instance fields. The nested
 * page-event class draws the header on each page start from the same static sender and calls
 * RenderFooter on each page end, so the sender must be set before the document opens.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using FenbeNia;
using System.Collections.Generic;
using System.Text;
using static FenbeNia.Modules.DutyOfCare.DutyofCareHelper;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// Works through PDFDocument, DocumentMemoryStream, ReportTitle, CreateTable and RenderFooter
    /// from PDFBase; it sets these but does not declare them.
    /// </summary>
    public class PDFDutyofcareHelper0 : PDFBase
    {
        /// <summary>
        /// Top two-column table and its two content cells. GenerateMainTable replaces all three at
        /// the start of each item, so they only hold the current item's content.
        /// </summary>
        PdfPTable dtMain;
        PdfPCell cellLeft;
        PdfPCell cellRight;

        /// <summary>
        /// Bottom two-column table (disposal point and declaration) and its cells, replaced by
        /// GenerateMainBottomTable partway through each item.
        /// </summary>
        PdfPTable dtMainBottom;
        PdfPCell cellLeftBottom;
        PdfPCell cellRightBottom;

        /// <summary>
        /// Static per thread, so it is shared by every instance on a thread. The page event and the
        /// footer text read it, so each GeneratePDF call sets it before the document opens.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender = null;

        /// <summary>
        /// The writer leaves DocumentMemoryStream open when the document closes, so GeneratePDF
        /// can rewind and return it.
        /// </summary>
        public PDFDutyofcareHelper0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // iTextSharp's Document takes margins as left, right, top, bottom, while this
            // constructor's parameters run left, top, right, bottom, so the arguments are
            // reordered here.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            writer.PageEvent = new itsEvents();
            writer.CloseStream = false;
        }

        /// <summary>
        /// Same as the first constructor except that the writer's CloseStream takes the caller's
        /// flag, so passing true lets PDFDocument.Close dispose DocumentMemoryStream.
        /// </summary>
        public PDFDutyofcareHelper0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            writer.PageEvent = new itsEvents();
            writer.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// The sender must be non-null, because the page header and the telephone line read its
        /// members directly. The document is opened, filled and closed in that order; nothing can
        /// be added after Close.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFDutyofcareItem> reportItems, CompanyInformation sender)
        {
            ReportTitle = reportTitle;

            Sender = sender;

            PDFDocument.Open();

            GenerateReportData(reportItems);

            PDFDocument.Close();

            // If the writer closed the stream, as it does when the second constructor was given
            // true, setting Position throws ObjectDisposedException. The empty catch swallows it
            // and the stream is returned as it is.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        //- Build the Report  
        private void GenerateReportData(List<PDFDutyofcareItem> _reportItems)
        {
            // Items are added one after another into the document flow with no explicit page
            // break. An empty list adds no item blocks.
            foreach (var item in _reportItems)
            {
                // Must run first in each iteration, since cellLeft and cellRight would otherwise
                // still hold the previous item's elements.
                GenerateMainTable();

                //left side
                cellLeft.AddElement(new Phrase("Invoice Address", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                // A 2pt blank phrase under each heading acts as a small vertical gap before the
                // boxed content.
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));

                //InvoiceAddress
                PdfPTable sb31 = this.CreateTable();
                // Five lines joined by "\r" plus the postcode. A null address part formats as an
                // empty string and leaves a blank line, so Address1 "1 High St" with Address2 null
                // gives "1 High St\r\r...". A null InvoiceAddress throws.
                sb31.AddCell(new Phrase(
                                        (String.Format("{0}\r" +
                                           "{1}\r" +
                                           "{2}\r" +
                                           "{3}\r" +
                                           "{4}\r\n" +
                                           "{5}",
                                                  item.InvoiceAddress.Address1,
                                                  item.InvoiceAddress.Address2,
                                                  item.InvoiceAddress.Address3,
                                                  item.InvoiceAddress.Address4,
                                                  item.InvoiceAddress.Address5,
                                                  item.InvoiceAddress.Postcode)),
                                                  FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)
                    )
                );
                cellLeft.AddElement(sb31);

                cellLeft.AddElement(new Phrase("Service Address", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));

                //ServiceAddress
                PdfPTable sb32 = this.CreateTable();
                sb32.AddCell(new Phrase(
                                        (String.Format("{0}\r" +
                                           "{1}\r" +
                                           "{2}\r" +
                                           "{3}\r" +
                                           "{4}\r\n" +
                                           "{5}",
                                                  item.ServiceAddress.Address1,
                                                  item.ServiceAddress.Address2,
                                                  item.ServiceAddress.Address3,
                                                  item.ServiceAddress.Address4,
                                                  item.ServiceAddress.Address5,
                                                  item.ServiceAddress.Postcode)),
                                                  FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)
                    )
                );
                cellLeft.AddElement(sb32);

                cellLeft.AddElement(new Phrase("Reference", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                PdfPTable sb33 = this.CreateTable();
                // Three carriage returns give an empty box a few lines tall, left blank for
                // handwriting.
                sb33.AddCell(new Phrase("\r\r\r", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellLeft.AddElement(sb33);

                //right side
                cellRight.AddElement(new Phrase("Summary", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                PdfPTable sb34 = this.CreateTable();
                // The placeholders are out of order: ContractNo fills {4} while ContractRef and
                // AddressRef fill {2} and {3}. With ContractRef "C9", AddressRef "A2" and
                // ContractNo "77" the second line reads "Contract No: 77 Our Ref: C9 / A2". Dates
                // use the current culture's short format.
                sb34.AddCell(new Phrase(
                                        (String.Format("Date: {0}             Doc ID: {1}" +
                                                       "\r\n" +
                                                       "\r\nContract No: {4}         Our Ref: {2} / {3}",
                                                  item.DateGenerated.ToShortDateString(), 
                                                  item.DocRef,
                                                  item.ContractRef,
                                                  item.AddressRef,
                                                  item.ContractNo)),
                                                  FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)
                    )
                );
                cellRight.AddElement(sb34);

                cellRight.AddElement(new Phrase("Period Of Transfer", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                PdfPTable sb35 = this.CreateTable();
                sb35.AddCell(new Phrase(
                                        (String.Format("From: {0} - {1}", item.FromDate.ToShortDateString(), item.ToDate.ToShortDateString())),
                                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)
                    )
                );
                cellRight.AddElement(sb35);

                cellRight.AddElement(new Phrase("Contained IN", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                PdfPTable sb36 = this.CreateTable();
                StringBuilder bld36 = new StringBuilder();

                // The flag puts the separator only between names. Products A, B and C give "A, B,
                // C"; an empty product list gives an empty cell.
                bool first = true;
                foreach (PDFDutyofcareItem.Product prod in item.Products)
                    if (first)
                    {
                        first = false;
                        bld36.Append(prod.Name);
                    }
                    else
                    {
                        bld36.Append(", " + prod.Name);
                    }

                sb36.AddCell(new Phrase(bld36.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));   

                cellRight.AddElement(sb36);

                cellRight.AddElement(new Phrase("Description Of Waste", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                PdfPTable sb37 = this.CreateTable();
                // Four carriage returns leave a blank box for a handwritten waste description.
                sb37.AddCell(new Phrase("\r\r\r\r", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                cellRight.AddElement(sb37);


                // Five cells fill exactly one row of the five-column table: outer spacer, left
                // content, middle gap, right content, outer spacer. iTextSharp does not render an
                // incomplete row, so adding or removing one cell here would drop the row.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");

                PDFDocument.Add(dtMain);

                // Three columns (5, 500, 5) centre the waste-type block between narrow spacers,
                // and the three AddCell calls below fill its single row.
                PdfPTable dtInner = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 10f);
                PdfPCell cellInner = new PdfPCell();

                cellInner.BorderWidth = 0;
                cellInner.Padding = 0;
                // Chunks and phrases added through AddElement put the cell in composite mode, so
                // its own Phrase content is ignored and these elements are stacked in order.
                cellInner.AddElement(new Chunk("Waste Types: ", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellInner.AddElement(new Chunk("please tick items", FontFactory.GetFont("Helvetica", 6f, Font.NORMAL, BaseColor.BLACK)));
                cellInner.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                // Six columns form three pairs of a label and an empty tick box. The fifteen
                // labels below plus their fifteen empty partners make 30 cells, which is five full
                // rows. A new label needs its empty partner, and the label count must stay a
                // multiple of three or the last row is incomplete.
                PdfPTable sb38 = PDFBase.CreateTable(new float[] {33, 5, 33, 5, 33, 5 }, 3, 1, "lightgrey");
                sb38.AddCell(new Phrase("PAPER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("WOOD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("WOOL / COTTON", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("CARDBOARD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("METAL", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("LEATHER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("PLASTIC", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("RUBBER", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("NYLON", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("BOTTLES / GLASS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));   
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("CHINA / CERAMICS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("ELECTRICAL FITTINGS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("CANS", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("FOOD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase(""));
                sb38.AddCell(new Phrase("OTHER (Specify)", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                sb38.AddCell(new Phrase("")); 
                cellInner.AddElement(sb38);

                cellInner.AddElement(new Phrase("Type Of Business:", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellInner.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));
                PdfPTable sb39 = this.CreateTable();
                // Two carriage returns leave a short blank box for the business type.
                sb39.AddCell(new Phrase("\r\r", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));   
                cellInner.AddElement(sb39);

                //Inner Table Manipulate
                dtInner.AddCell("");
                dtInner.AddCell(cellInner);
                dtInner.AddCell("");
                PDFDocument.Add(dtInner);

                // These phrases go straight into the document flow between the inner table and the
                // bottom table.
                PDFDocument.Add(new Phrase("\r\n" +
                                           "THIS FORM MUST BE RETURNED TO THE ADDRESS ABOVE\r",
                                            FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                // String concatenation turns a null Phone into an empty string; a null Sender
                // throws here.
                PDFDocument.Add(new Phrase("Should advice be required on the completion of this form, telephone " + Sender.Phone,
                                           FontFactory.GetFont("Helvetica", 7f, Font.BOLD, BaseColor.BLACK)));

                //Main manipulate bottom
                GenerateMainBottomTable();

                //left side
                cellLeftBottom.AddElement(new Phrase("Disposal Point", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));

                //DisposalPoint
                PdfPTable sb40 = this.CreateTable();
                // Set on DefaultCell before AddCell, because AddCell(Phrase) takes its properties
                // from DefaultCell; setting it afterwards would not affect this cell. The 150pt
                // minimum keeps the disposal box tall enough to write in.
                sb40.DefaultCell.MinimumHeight = 150f;
                // The runs of "\r" between labels leave writing space under Site Name, Site
                // Address and Telephone.
                sb40.AddCell(new Phrase(
                                        ("PLEASE USE BLOCK CAPITALS" +
                                       "\r" +
                                       "\rSite Name:" +
                                       "\r" +
                                       "\rSite Address:" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\rTelephone:" +
                                       "\r" +
                                       "\r" +
                                       "\rContact:              Licence:"),
                                                       FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)
                    )
                );
                cellLeftBottom.AddElement(sb40);

                //cellRightBottom
                cellRightBottom.AddElement(new Phrase("Declaration", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.BOLD, BaseColor.BLACK)));

                //Declaration
                PdfPTable sb_41 = this.CreateTable();
                // Same ordering as the disposal box, giving both bottom boxes the same 150pt
                // minimum so the row looks even.
                sb_41.DefaultCell.MinimumHeight = 150f;
                sb_41.AddCell(new Phrase(
                                        ("To my knowledge the description of waste is correct" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\rCustomer Signature:" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\rPrint Name:" +
                                       "\r" +
                                       "\r" +
                                       "\r" +
                                       "\r"),
                                                       FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)
                    )
                );
                cellRightBottom.AddElement(sb_41);

                // Same five-cell row layout as dtMain: spacer, left box, gap, right box, spacer.
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellLeftBottom);
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellRightBottom);
                dtMainBottom.AddCell(" ");

                PDFDocument.Add(dtMainBottom);

            }
        }

        #region Create Table Report
        private void GenerateMainTable()
        {
            //Main table
            dtMain = new PdfPTable(new float[] { 10f, 500, 20, 500, 10 });
            // Padding and border on DefaultCell apply to the plain-string spacer cells; the
            // content cells set their own values below.
            dtMain.DefaultCell.Padding = 0f;
            dtMain.SetWidths(new float[] { 10f, 500, 20, 500, 10 });
            // Makes the table span the full width between the document margins.
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0f;

            //left
            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0f;
            cellLeft.Padding = 0f;

            //right  
            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0f;
            cellRight.Padding = 0f;
        }

        private void GenerateMainBottomTable()
        {
            //Main table
            dtMainBottom = new PdfPTable(new float[] { 10f, 500, 20, 500, 10 });
             // Same layout as GenerateMainTable, kept in separate fields so the top table and the
             // bottom table of one item are independent objects.
             dtMainBottom.DefaultCell.Padding = 0f;
            dtMainBottom.SetWidths(new float[] { 10f, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0f;

            //left
            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0f;
            cellLeftBottom.Padding = 0f;

            //right  
            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0f;
            cellRightBottom.Padding = 0f;
        }
        #endregion

        //PAGE
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Runs as each page starts. On A4 (595 x 842 points) the rule sits 1pt thick at y 770
            /// to 771, from x 10 to 585. The left titles sit on baselines at 822, 807 and 792, and
            /// the sender lines start at x 395.
            /// </summary>
            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {
                // Rectangle takes lower-left and upper-right corners, so this is a thin filled bar
                // across the page.
                Rectangle line = new Rectangle(10, document.PageSize.Top - 72, document.PageSize.Right - 10, document.PageSize.Top - 71);
                line.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#99CC00");
               
                AddTextBlock(writer, "Duty Of Care", 10f, document.PageSize.Top - 20, 9);
                AddTextBlock(writer, "Controlled Waste Transfer Note", 10f, document.PageSize.Top - 35, 8);
                AddTextBlock(writer, "ENVIROMENTAL PROTECTION ACT 1990 - SECTION 34", 10f, document.PageSize.Top - 50, 7);
                
                // Reads the thread-static Sender set by GeneratePDF; a null Sender throws here
                // when the page starts.
                AddTextBlock(writer, Sender.Address1, document.PageSize.Width-200f, document.PageSize.Top - 20, 8);
                AddTextBlock(writer, Sender.Address2, document.PageSize.Width - 200f, document.PageSize.Top - 30, 8);
                AddTextBlock(writer, Sender.Address3, document.PageSize.Width - 200f, document.PageSize.Top - 40, 8);
                AddTextBlock(writer, Sender.Postcode, document.PageSize.Width - 200f, document.PageSize.Top - 50, 8);


                // Adding the bar and four blank lines through the document pushes the first body
                // content below the header area on each page.
                document.Add(line);
                document.Add(new Paragraph("\n\n\n\n"));
            }

            /// <summary>
            /// Footer drawing is delegated to RenderFooter on each page end.
            /// </summary>
            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {
                RenderFooter(document, writer);
            }

            /// <summary>
            /// Writes one line of text straight onto the page's direct content at an absolute
            /// position, outside the document flow. SetTextMatrix places the text baseline at
            /// (left, top).
            /// </summary>
            private void AddTextBlock(iTextSharp.text.pdf.PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // Uses the built-in Helvetica with CP1252 encoding, not embedded. A new BaseFont
                // is created on each call.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
    }
}
