/*
 * Renders job items as transport tickets in two forms. The PDF class creates an iTextSharp
 * document on an in-memory stream in its constructor. GeneratePDF stores the sender and client
 * code in fields and opens the document. GenerateReportData then writes one page per job: a header
 * line, the customer and delivery addresses, a reference table beside site and outlet details,
 * notes and a product grid. A nested page-event class stamps a footer on every finished page. The
 * text class builds an HTML page with one read-only textarea per job, placing fields at fixed
 * character columns through PadField and SplitLines, and the page prints itself when loaded.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.DataVisualization.Charting;
using System.IO;
using static FenbeNia.RollPrinterHelper;
using static FenbeNia.OperationsHelper;
using FenbeNia;
using Zalronia.Core;
using Font = iTextSharp.text.Font;
using Rectangle = iTextSharp.text.Rectangle;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Sender and cc are assigned only in GeneratePDF and read by GenerateReportData, so the report
    /// body depends on GeneratePDF having set them first.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport10 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; its DirectContent is also used for
        /// the absolutely positioned signature section.
        /// </summary>
        PdfWriter pdfWrite;

        CompanyInformation Sender;
        ClientCode cc;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;

        /// <summary>
        /// iText's Document constructor takes margins as left, right, top, bottom, which is why the
        /// top and right arguments swap places here.
        /// </summary>
        public PDFVehicleScheduleTicketsReport10(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // The page-event helper is attached before anything is written, so OnEndPage stamps
            // the footer on every page, the first included.
            pdfWrite.PageEvent = new itsEvents();

            // Copied to both the base-class field and the writer: when true, closing the document
            // also closes the memory stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<JobItem> data, string user, CompanyInformation sender, ClientCode clientCode)
        {
            // These must be set before GenerateReportData, which reads Sender for the header name
            // and cc to choose how site details are laid out.
            Sender = sender;
            cc = clientCode;

            // The document has to be open before any Add, and GenerateReportData adds straight to
            // it.
            PDFDocument.Open();

            GenerateReportData(data, user);

            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            // Close flushes the final page and, when CloseStream is true, closes the memory stream
            // as well.
            PDFDocument.Close();

            // When the stream stays open it is rewound so the caller reads the PDF from the first
            // byte. When it was closed, only members that still work on a closed MemoryStream,
            // such as ToArray, are usable.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// For each job the tables are built in page order, added to the document, and then NewPage
        /// is called, so every ticket starts on its own page. Any exception is rethrown with throw,
        /// which keeps the original stack trace.
        /// </summary>
        void GenerateReportData(List<JobItem> data, string user)
        {
            try
            {
                foreach (var item in data)
                {
                    //DEFINE FONTS
                    iTextSharp.text.Font myFontH = FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK);
                    iTextSharp.text.Font myFontS = FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.NORMAL, BaseColor.BLACK);

                    // Column widths are relative: 10:20:10 splits the table into a quarter, a half
                    // and a quarter. DefaultCell alignment is read at each AddCell, so changing it
                    // between calls gives the name the default alignment, the ticket number
                    // centred and the date right-aligned.
                    PdfPTable headerLine = CreateTable(new float[] { 10f, 20f, 10f }, 4f, 0f, "none");
                    headerLine.WidthPercentage = 98f;
                    headerLine.AddCell(new Phrase(Sender.Name, myFontS));
                    headerLine.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerLine.AddCell(new Phrase("Transport Instruction : " + item.TicketNo, myFontS)); //CENTRE
                    headerLine.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    // This is the date the PDF is generated, not a date taken from the job.
                    headerLine.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy}", DateTime.Now), myFontS));
                    PDFDocument.Add(headerLine);

                    // Cells fill left to right, so the first two cells form a label row and the
                    // next two sit under them. The leading newline in each label adds space above
                    // it.
                    PdfPTable details = CreateTable(new float[] { 10f, 10f }, 4f, 0f, "none");
                    details.WidthPercentage = 98f;
                    details.AddCell(new Phrase("\nCustomer", myFontH));
                    details.AddCell(new Phrase("\nDeliver To", myFontH));
                    // AccountName always forms the first line, even when it is empty. Every later
                    // part is appended only when non-empty, so missing parts leave no blank lines.
                    // Example: name "A", Line1 "B" and postcode "C" give "A\nB\nC\n".
                    var accountdetails = item.AccountName + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressName)) accountdetails += item.AccountAddressName + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressLine1)) accountdetails += item.AccountAddressLine1 + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressLine2)) accountdetails += item.AccountAddressLine2 + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressLine3)) accountdetails += item.AccountAddressLine3 + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressLine4)) accountdetails += item.AccountAddressLine4 + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressLine5)) accountdetails += item.AccountAddressLine5 + "\n";
                    if (!string.IsNullOrEmpty(item.AccountAddressPostcode)) accountdetails += item.AccountAddressPostcode + "\n";
                    // Unlike the customer block, the delivery block has no name line and starts
                    // empty.
                    var deliverydetails = "";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressShort)) deliverydetails += item.DeliveryAddressShort + "\n";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1)) deliverydetails += item.DeliveryAddressLine1 + "\n";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2)) deliverydetails += item.DeliveryAddressLine2 + "\n";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3)) deliverydetails += item.DeliveryAddressLine3 + "\n";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4)) deliverydetails += item.DeliveryAddressLine4 + "\n";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode)) deliverydetails += item.DeliveryAddressPostcode + "\n";

                    details.AddCell(new Phrase(accountdetails, myFontH));
                    details.AddCell(new Phrase(deliverydetails, myFontH));
                    PDFDocument.Add(details);

                    // Four label/value rows. Rep Name shows the user argument, not a field of the
                    // job.
                    PdfPTable client = CreateTable(new float[] { 15f, 50f }, 4f, 0f, "none");
                    client.WidthPercentage = 100f;
                    client.AddCell(new Phrase("Customer Ref", myFontH));
                    client.AddCell(new Phrase(item.CustomerOrderNo, myFontH));
                    client.AddCell(new Phrase("Delivery Code", myFontH));
                    client.AddCell(new Phrase(item.AccountCode, myFontH));
                    client.AddCell(new Phrase("Our Order No", myFontH));
                    client.AddCell(new Phrase(item.OrderNo, myFontH));
                    client.AddCell(new Phrase("Rep Name", myFontH));
                    client.AddCell(new Phrase(user, myFontH));

                    // Both branches build one text block. For RaltatraGroup every value is
                    // labelled, vehicle and haulier are included, and the Outlet heading is always
                    // printed. Otherwise contact and telephone appear unlabelled and the heading
                    // appears only when Outlet is non-empty. Outlet name joins Outlet on the same
                    // line with " - ", and each address part goes on a new line.
                    var sitedetails = "";
                    if (cc == ClientCode.RaltatraGroup)
                    {
                        sitedetails += !string.IsNullOrEmpty(item.SiteContact) ? "Contact: " + item.SiteContact + "\n" : "";
                        sitedetails += !string.IsNullOrEmpty(item.SiteTel) ? "Contact Tel: " + item.SiteTel + "\n" : "";
                        sitedetails += !string.IsNullOrEmpty(item.Vehicle) ? "Vehicle: " + item.Vehicle + "\n" : "";
                        sitedetails += !string.IsNullOrEmpty(item.HaulierName) ? "Haulier: " + item.HaulierName + "\n" : "";
                        sitedetails += "\nOutlet\n\n";
                        sitedetails += !string.IsNullOrEmpty(item.Outlet) ? item.Outlet : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletName) ? " - " + item.OutletName : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressLine1) ? "\n" + item.OutletAddressLine1 : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressLine2) ? "\n" + item.OutletAddressLine2 : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressLine3) ? "\n" + item.OutletAddressLine3 : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressTown) ? "\n" + item.OutletAddressTown : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressPostcode) ? "\n" + item.OutletAddressPostcode + "\n" : "";
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(item.SiteContact)) sitedetails += item.SiteContact + "\n";
                        if (!string.IsNullOrEmpty(item.SiteTel)) sitedetails += item.SiteTel + "\n";
                        sitedetails += !string.IsNullOrEmpty(item.Outlet) ? "\nOutlet\n\n" + item.Outlet : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletName) ? " - " + item.OutletName : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressLine1) ? "\n" + item.OutletAddressLine1 : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressLine2) ? "\n" + item.OutletAddressLine2 : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressLine3) ? "\n" + item.OutletAddressLine3 : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressTown) ? "\n" + item.OutletAddressTown : "";
                        sitedetails += !string.IsNullOrEmpty(item.OutletAddressPostcode) ? "\n" + item.OutletAddressPostcode + "\n" : "";
                    }

                    // The client table is nested as the left cell and the site text fills the
                    // right cell, so the two appear side by side at 50:50.
                    PdfPTable headerbox = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    headerbox.WidthPercentage = 98f;
                    headerbox.AddCell(client);
                    headerbox.AddCell(new Phrase(sitedetails, myFontH));
                    PDFDocument.Add(headerbox);

                    PdfPTable notes = CreateTable(new float[] { 1f }, 4f, 0f, "none");
                    notes.AddCell(new Phrase(item.Notes, myFontH));
                    PDFDocument.Add(notes);

                    // The relative widths sum to 360, so Product takes 200/360, about 56% of the
                    // row. Only the header row gets the 0.3pt bottom rule, because the width is
                    // reset to 0 before any data row. Haulage and Part headings are right-aligned.
                    PdfPTable products = CreateTable(new float[] { 200f, 30f, 30f, 40f, 30f, 30f }, 4f, 0f, "none");
                    products.DefaultCell.BorderColorBottom = iTextSharp.text.BaseColor.BLACK;
                    products.DefaultCell.BorderWidthBottom = 0.3f;
                    products.AddCell(new Phrase("Product", myFontH));
                    products.AddCell(new Phrase("Qty", myFontH));
                    products.AddCell(new Phrase("Unit", myFontH));
                    products.AddCell(new Phrase("Required", myFontH));
                    products.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    products.AddCell(new Phrase("Haulage", myFontH));
                    products.AddCell(new Phrase("Part", myFontH));
                    products.DefaultCell.BorderWidthBottom = 0f;
                    products.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // A haulage job prints a single row from the job's own fields. Any other job
                    // prints one row per entry in Products, and an empty list leaves only the
                    // header row.
                    if(item.JobType == OperationJobType.Haulage)
                    {
                        // A bold copy of the body font, so myFontH itself is not changed.
                        // ColorTranslator.FromHtml accepts values such as "#FF0000" or a named
                        // colour.
                        Font f = new Font(myFontH);
                        f.SetStyle(Font.BOLD);
                        if (!string.IsNullOrEmpty(item.ProductColour)) f.Color = new BaseColor(ColorTranslator.FromHtml(item.ProductColour));
                        products.AddCell(new Phrase(item.Product, f));
                        products.AddCell(new Phrase(item.Qty.ToString(), myFontH));
                        products.AddCell(new Phrase(item.UnitOfSale, myFontH));
                        // Required shows item.Date as stored, while the product rows below format
                        // their date as dd/MM/yyyy.
                        products.AddCell(new Phrase(item.Date, myFontH));
                        products.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        products.AddCell(new Phrase(string.Format("{0:0.00}", item.Haulage), myFontH));
                        // The Part column is written as the fixed text 0.00 in both branches.
                        products.AddCell(new Phrase("0.00", myFontH));
                    }
                    else
                    {
                        foreach (var prod in item.Products)
                        {
                            // Each row ends with right alignment from the Haulage cell, so it is
                            // set back to left before the next product cell.
                            products.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            Font f = new Font(myFontH);
                            f.SetStyle(Font.BOLD);
                            if (!string.IsNullOrEmpty(prod.ProductColour)) f.Color = new BaseColor(ColorTranslator.FromHtml(prod.ProductColour));
                            products.AddCell(new Phrase(prod.Description, f));
                            products.AddCell(new Phrase(prod.Qty.ToString(), myFontH));
                            products.AddCell(new Phrase(prod.Unit, myFontH));
                            products.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy}", prod.Required), myFontH));
                            products.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            products.AddCell(new Phrase(string.Format("{0:0.00}", prod.Haulage), myFontH));
                            products.AddCell(new Phrase("0.00", myFontH));
                        }
                    }
                    PDFDocument.Add(products);

                    // For outlet code CAB a signature section is drawn on the current page's
                    // direct content at fixed coordinates. These are points measured from the
                    // bottom-left of the A4 page, which is 595 by 842, and they do not depend on
                    // where the tables ended. It must run before NewPage so it lands on this
                    // ticket's page.
                    if (item.OutletCode == "CAB")
                    {
                        PdfContentByte graph = pdfWrite.DirectContent;
                        ColumnText ct = new ColumnText(graph);
                        ct = new ColumnText(graph);
                        Phrase phrase = new Phrase("Loaders Signature", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                        // SetSimpleColumn takes llx, lly, urx, ury, leading and alignment. Text
                        // starts at the top edge ury and flows down, so this label, topped at 256,
                        // sits above the box spanning y 210 to 240. The Drivers labels, topped at
                        // 200, sit above the boxes at 155 to 185.
                        ct.SetSimpleColumn(phrase, 145, 0, 305, 256, 10, Element.ALIGN_LEFT);
                        ct.Go();
                        ct = new ColumnText(graph);
                        phrase = new Phrase("Print Name", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                        ct.SetSimpleColumn(phrase, 370, 0, 530, 256, 10, Element.ALIGN_LEFT);
                        ct.Go();
                        ct = new ColumnText(graph);
                        phrase = new Phrase("Drivers Signature", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                        ct.SetSimpleColumn(phrase, 145, 0, 305, 200, 10, Element.ALIGN_LEFT);
                        ct.Go();
                        ct = new ColumnText(graph);
                        phrase = new Phrase("Print Name", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                        ct.SetSimpleColumn(phrase, 370, 0, 530, 200, 10, Element.ALIGN_LEFT);
                        ct.Go();
                        ct = new ColumnText(graph);
                        phrase = new Phrase("Total Number of Packs Loaded", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                        // The label is topped at 147, just above the large box drawn from y 80 to
                        // 130.
                        ct.SetSimpleColumn(phrase, 225, 0, 425, 147, 10, Element.ALIGN_LEFT);
                        ct.Go();
                        // SaveState and the RestoreState after the red notice keep this line width
                        // and stroke colour from carrying into later drawing on the page.
                        graph.SaveState();
                        graph.SetLineWidth(0.3f);
                        graph.SetColorStroke(TableFontColour);
                        // Each box is traced as a closed path of five points. The four signature
                        // boxes are 180 wide and 30 high, in a left pair at x 100 to 280 and a
                        // right pair at x 310 to 490. The last box is 300 by 50.
                        graph.MoveTo(100, 210);
                        graph.LineTo(100, 240);
                        graph.LineTo(280, 240);
                        graph.LineTo(280, 210);
                        graph.LineTo(100, 210);

                        graph.MoveTo(310, 210);
                        graph.LineTo(310, 240);
                        graph.LineTo(490, 240);
                        graph.LineTo(490, 210);
                        graph.LineTo(310, 210);

                        graph.MoveTo(100, 155);
                        graph.LineTo(100, 185);
                        graph.LineTo(280, 185);
                        graph.LineTo(280, 155);
                        graph.LineTo(100, 155);

                        graph.MoveTo(310, 155);
                        graph.LineTo(310, 185);
                        graph.LineTo(490, 185);
                        graph.LineTo(490, 155);
                        graph.LineTo(310, 155);

                        graph.MoveTo(150, 80);
                        graph.LineTo(150, 130);
                        graph.LineTo(450, 130);
                        graph.LineTo(450, 80);
                        graph.LineTo(150, 80);


                        // This single Stroke draws every path traced above, before any further
                        // text is written.
                        graph.Stroke();
                        ct = new ColumnText(graph);
                        // Topped at y 70, so the red copy notice sits just under the packs box,
                        // whose bottom edge is at 80.
                        phrase = new Phrase("TOP COPY WEIGHBRIDGE BOTTOM COPY DRIVER", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.RED));
                        ct.SetSimpleColumn(phrase, 176, 0, 425, 70, 10, Element.ALIGN_LEFT);
                        ct.Go();
                        graph.RestoreState();
                    }

                    // Ends the ticket so the next job's tables start on a fresh page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// OnStartPage adds nothing. OnEndPage runs as iText finishes each page and draws the
        /// footer text, the link area and a grey rule.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // cb1, cb2 and cb3 all refer to the writer's single DirectContent. Each text block
                // is bracketed by its own BeginText and EndText, as PDF text operators require.
                PdfContentByte cb1 = writer.DirectContent;
                cb1.BeginText();
                // The text origin is 20 points from the left edge and 10 points above the bottom.
                cb1.SetTextMatrix(20, 10);
                // Standard Helvetica with the CP1252 encoding, not embedded, created again for
                // each page.
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);

                cb1.SetFontAndSize(bf, 7);
                // DateTime.Now is read per page, so pages finished at different moments can show
                // different times.
                cb1.ShowText("Created : " + DateTime.Now.ToString());
                cb1.EndText();

                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                // The page number starts 60 points in from the right edge, which is x 535 on A4.
                cb2.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb2.SetFontAndSize(bf, 7);
                int page = writer.PageNumber;
                cb2.ShowText("Page : " + writer.PageNumber.ToString());
                cb2.EndText();

                PdfContentByte cb3 = writer.DirectContent;
                cb3.BeginText();
                cb3.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cb3.SetFontAndSize(bf, 7);
                cb3.ShowText(CopyRightText);
                cb3.EndText();
                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cb3.SetAction(action, (document.PageSize.Width / 2) - 120, 5, (document.PageSize.Width / 2) + 150, 15);

                //Footer table bottom line
                Rectangle tableLine = new iTextSharp.text.Rectangle(10, 25, document.PageSize.Right - 10, 24);
                // A rectangle one point high, from y 24 to 25 and inset 10 points on each side,
                // made visible by its light grey fill.
                tableLine.BackgroundColor = iTextSharp.text.BaseColor.LIGHT_GRAY;
                document.Add(tableLine);
            }
        }
    }


    public class TXTVehicleScheduleTicketsReport24
    {
        /// <summary>
        /// Produces a complete HTML page: a head with the style and print script, then one
        /// read-only textarea per job. Positions are counted in characters, so each PadField width
        /// decides where the next field starts, and changing one width shifts everything after it
        /// on that line.
        /// </summary>
        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>");
            sb.Append("\r\n");
            sb.Append("<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");
            // Every literal brace is doubled because the text passes through string.Format.
            // Removing the Format call would leave the doubled braces in the CSS. Line height and
            // font size come from the settings; the text area keeps this layout's fixed size.
            string style =
@"<style>
    body {{
        margin: 0;
        padding: 0;
        line-height: {0}mm;
    }}

    textarea {{
        width: 216mm;
        height: 202mm;
        line-height: {0}mm;
        background-color: white;
        color: black;
        border: none;
        font-size: {3};
        margin: 0;
        padding: 0;
        overflow: auto;
    }}

    div {{
        margin: 0;
        padding: 0;
        line-height: {0}mm;
        height: 202mm;
    }}
</style>";
            sb.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // On load the browser's print dialog opens, and a 1 ms timer then closes the window.
            sb.Append(
@"<script>
    function window_onload(){
        window.print();
        setTimeout(function(){window.close();}, 1);
    }
</script>
");
            sb.Append("</head>");
            sb.Append("\r\n");
            sb.Append("<body onload=\"window_onload();\">");
            sb.Append("\r\n");

            // Each job opens with four blank lines, then the time and type line: 5 spaces, the
            // time in 7 characters, 2 spaces, so the type starts at column 14.
            foreach (var item in data)
            {
                sb.Append("<textarea readonly=\"readonly\">");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(item.Time, 7));
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.Type, 15));
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Every case writes exactly 15 characters: "PAID" plus 11 spaces, "To Pay Card"
                // plus 4, "To Pay Cheque" plus 2, or the order number padded to 15. The date
                // therefore always starts at column 18. Matching is exact, and "Account" or any
                // unlisted value prints the customer order number.
                sb.Append(new string(' ', 2));
                switch (item.JobPaymentType)
                {
                    case "Chip & Pin":
                        sb.Append("PAID");
                        sb.Append(new string(' ', 11));
                        break;
                    case "Credit Card":
                        sb.Append("To Pay Card");
                        sb.Append(new string(' ', 4));
                        break;
                    case "Cash":
                        sb.Append("To Pay Cash");
                        sb.Append(new string(' ', 4));
                        break;
                    case "Cheque":
                        sb.Append("To Pay Cheque");
                        sb.Append(new string(' ', 2));
                        break;
                    case "Account":
                    default:
                        sb.Append(PadField(item.CustomerOrderNo, 15));
                        break;
                }
                sb.Append(new string(' ', 1));
                sb.Append(PadField(item.Date, 10));
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.TicketNo, 13));
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.Product, 11));

                if (item.Permit != null)
                {
                    // Permit number in 7 characters, a space, then the first six characters of the
                    // expiry padded to 8. When there is no permit, spaces fill the permit columns.
                    sb.Append(PadField(item.PermitNo, 7));
                    sb.Append(new string(' ', 1));
                    sb.Append(PadField(!string.IsNullOrEmpty(item.PermitExpiry) ? item.PermitExpiry.Substring(0, 6) : "", 8));
                }
                else
                {
                    sb.Append(new string(' ', 15));
                }

                if (item.bIsCashJob == true)
                {
                    sb.Append("CASH");
                }
                else
                {
                    sb.Append("ACCOUNT");
                }

                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Two seven-slot columns: line holds the account address and line2 the delivery
                // address. Each counter advances only when a value is stored, so empty parts leave
                // no gaps. At most seven values reach each array: name, four lines, postcode and
                // contact for the account; a one-slot offset, four lines, postcode and contact for
                // delivery. Any further field would need larger arrays.
                string[] line = new string[7];
                string[] line2 = new string[7];
                int lineNo = 0;
                int lineNo2 = 0;

                // When AccountAddressLine1 is present, the account name takes the first row and
                // the delivery counter also moves to 1, so the delivery column starts one row
                // lower, beside Line1. When it is absent, no name is printed and delivery starts
                // on the first row.
                if (!string.IsNullOrEmpty(item.AccountAddressLine1))
                {
                    line[lineNo] = item.AccountAddressName;
                    lineNo++;
                    lineNo2++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine1))
                {
                    line[lineNo] = item.AccountAddressLine1;
                    lineNo++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
                {
                    line2[lineNo2] = item.DeliveryAddressLine1;
                    lineNo2++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine2))
                {
                    line[lineNo] = item.AccountAddressLine2;
                    lineNo++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine2))
                {
                    line2[lineNo2] = item.DeliveryAddressLine2;
                    lineNo2++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine3))
                {
                    line[lineNo] = item.AccountAddressLine3;
                    lineNo++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine3))
                {
                    line2[lineNo2] = item.DeliveryAddressLine3;
                    lineNo2++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine4))
                {
                    line[lineNo] = item.AccountAddressLine4;
                    lineNo++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine4))
                {
                    line2[lineNo2] = item.DeliveryAddressLine4;
                    lineNo2++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressPostcode))
                {
                    line[lineNo] = item.AccountAddressPostcode;
                    lineNo++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode))
                {
                    line2[lineNo2] = item.DeliveryAddressPostcode;
                    lineNo2++;
                }

                // When OrderNo is non-null, both columns end with contact and telephone joined by
                // one space. That space is still printed when both values are empty.
                if (item.OrderNo != null)
                {
                    line[lineNo] = string.Format("{0} {1}", item.SiteContact, item.SiteTel);
                    lineNo++;
                }
                if (item.OrderNo != null)
                {
                    line2[lineNo2] = string.Format("{0} {1}", item.SiteContact, item.SiteTel);
                    lineNo2++;
                }

                // All seven rows are always written. Unfilled slots are null, and " " + null is "
                // ", which pads to blanks. Each row is 5 spaces, 36 account characters with the
                // leading space included, 5 spaces, and 27 delivery characters.
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[0], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[0], 27));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[1], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[1], 27));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[2], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[2], 27));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[3], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[3], 27));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[4], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[4], 27));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[5], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[5], 27));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line[6], 36));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(" " + line2[6], 27));

                sb.Append("\r\n");
                sb.Append("\r\n");

                // Notes are wrapped into at most three lines of up to 40 characters, each padded
                // to 45. Text beyond the third line is not printed.
                string[] l = SplitLines(item.Notes, 40, 3);

                sb.Append(new string(' ', 5));
                sb.Append(PadField(l[0], 45));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(l[1], 45));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                sb.Append(PadField(l[2], 45));
                sb.Append("\r\n");

                sb.Append("\r\n");
                // Each label plus its right-aligned field totals 26 characters (10+16, 7+19, 4+22,
                // 3+23, 5+21), so every amount ends at column 76.
                sb.Append(new string(' ', 50));
                sb.Append("Additional");
                // C2 formats with the current culture's currency pattern, and removing "£" leaves
                // just the number when that culture uses pounds.
                sb.Append(PadField(!string.IsNullOrEmpty(item.AdditionalChargesWOutPermit.ToString()) ? string.Format("{0:C2}", item.AdditionalChargesWOutPermit).Replace("£", "") : "0.00", 16, true));
                sb.Append("\r\n");
                sb.Append(new string(' ', 50));
                sb.Append("Licence");
                sb.Append(PadField(!string.IsNullOrEmpty(item.PermitPrice.ToString()) ? string.Format("{0:C2}", item.PermitPrice).Replace("£", "") : "0.00", 19, true));
                sb.Append("\r\n");
                sb.Append(new string(' ', 50));
                sb.Append("NETT");
                // NETT, VAT and Gross come from strings already on the job, and 0.00 is printed
                // when a string is null or empty.
                sb.Append(PadField(!string.IsNullOrEmpty(item.PaymentNetString) ? string.Format("{0:f2}", item.PaymentNetString).Replace("£", "") : "0.00", 22, true));
                sb.Append("\r\n");
                sb.Append(new string(' ', 50));
                sb.Append("VAT");
                sb.Append(PadField(!string.IsNullOrEmpty(item.PaymentVatString) ? string.Format("{0:f2}", item.PaymentVatString).Replace("£", "") : "0.00", 23, true));
                sb.Append("\r\n");
                // 3 spaces, 11 vehicle characters and 36 spaces add up to 50, so Gross lines up
                // with the totals labels above it.
                sb.Append(new string(' ', 3));
                sb.Append(PadField(!string.IsNullOrEmpty(item.Vehicle) ? item.Vehicle : "", 11, true));
                sb.Append(new string(' ', 36));
                sb.Append("Gross");
                sb.Append(PadField(!string.IsNullOrEmpty(item.PaymentGrossString) ? string.Format("{0:f2}", item.PaymentGrossString).Replace("£", "") : "0.00", 21, true));
                sb.Append("\r\n");
                sb.Append(new string(' ', 3));
                // The driver is right-aligned in 15 characters on the line under the vehicle.
                sb.Append(PadField(!string.IsNullOrEmpty(item.Driver) ? item.Driver : "", 15, true));
                sb.Append("\r\n");
                sb.Append("\r\n");

                // The waste type starts at column 20 and is followed by six blank lines.
                sb.Append(new string(' ', 20));
                sb.Append(PadField(item.WasteTypeDescription, 20));
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                // Each SIC code character is followed by a space starting at column 29, so "38110"
                // prints as "3 8 1 1 0 ".
                sb.Append(new string(' ', 29));

                if (!string.IsNullOrEmpty(item.SicCode))
                {
                    foreach (char c in item.SicCode)
                    {
                        sb.Append(PadField(c.ToString(), 1));
                        sb.Append(new string(' ', 1));
                    }
                }

                sb.Append("\r\n");
                // The closing tag follows the EWC code directly, so no newline ends the last line
                // inside the textarea.
                sb.Append(new string(' ', 22));
                sb.Append("EWC Code:");
                sb.Append(PadField(item.EwcCode, 20));
                sb.Append("</textarea>");
            }
            
            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");
            sb.Append("\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// Pads a string field to the specified number of characters.
        /// </summary>
        /// <param name="field">The string to pad.</param>
        /// <param name="padding">The number of characters to pad to.</param>
        /// <returns>The padded string, HTML-encoded for the ticket page.</returns>
        private string PadField(string field, int padding, bool padFront = false)
        {
            // Null becomes empty, so a missing value prints as blanks of the full width.
            field = string.IsNullOrEmpty(field) ? "" : field;

            string padded;
            // Examples with width 5: "ABCDEFG" becomes "ABCDE", "AB" becomes "AB   ", and "AB"
            // with padFront becomes "   AB". Encoding happens after padding, so the width counts
            // raw characters. An "&" becomes "&amp;" in the HTML but shows as one character inside
            // the textarea.
            if (field.Length >= padding)
                padded = field.Substring(0, padding);
            else if (padFront)
                padded = new string(' ', padding - field.Length) + field;
            else
                padded = field + new string(' ', padding - field.Length);

            return HttpUtility.HtmlEncode(padded);
        }

        /// <summary>
        /// Trailing zeros are stripped only while a '.' is present, then a bare trailing dot is
        /// removed. "12.500" becomes "12.5", "12.00" becomes "12", and "100" is unchanged.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
                field = field.Substring(0, field.Length - 1);

            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// Always returns an array of exactly maxLines entries, and slots not reached stay null.
        /// Null or empty input returns all nulls. A leading ", " is dropped and newlines become
        /// spaces before wrapping.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int lineCounter = 0;
            string[] Lines = new string[maxLines];

            if (string.IsNullOrEmpty(field))
                return Lines;

            if (field.StartsWith(", "))
                field = field.Substring(2);

            field = field.Replace("\n", " ").Trim();

            // Example with maxLength 10 and "hello big world": the first segment "hello big " is
            // cut at its last space to "hello big", the remainder "world" fits, and the third slot
            // stays null.
            while (field.Length > 0 && lineCounter < maxLines)
            {
                var segment = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);

                if (field.Length <= maxLength)
                {
                    Lines[lineCounter] = segment;
                    field = "";
                }
                else
                {
                    // The break falls at the last space within the segment. A segment without a
                    // space is cut hard at maxLength. TrimStart removes the space at the break so
                    // the next line does not start with it.
                    Lines[lineCounter] = segment.Contains(' ') ? segment.Substring(0, segment.LastIndexOf(' ')) : segment;
                    field = field.Substring(Lines[lineCounter].Length).TrimStart();
                }
                lineCounter++;
            }

            return Lines;
        }
    }
}
