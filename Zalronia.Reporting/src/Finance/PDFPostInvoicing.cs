/*
 * Renders invoicing report data into a PDF held in a MemoryStream with iTextSharp. The constructor
 * ties a Document to the stream through a PdfWriter that carries a page-event handler. Callers
 * then fill the ReportData properties and the title and note dictionaries, and call GeneratePDF.
 * GeneratePDF writes the description, parameters and graph, then has GenerateReportData lay out a
 * banner, an optional lead table, one block per DataSet table and an optional closing table, and
 * finally closes the document. Cell text can carry a "t:xx:" prefix that sets alignment, colour,
 * borders or column spans; the shared DefaultCell and textColor hold these settings and are reset
 * before each cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;

namespace Zalronia.Reporting.Finance
{
    /// <summary>
    /// Builds the whole report into an in-memory stream. Each report keeps its own writer, and
    /// the nested page-event class draws page headers through the writer passed to it.
    /// </summary>
    public class PDFPostInvoicing : PDFBase
    {
        /// <summary>
        /// Kept so the writer built for this report's Document and stream stays with this instance;
        /// its CloseStream flag decides whether closing the document also closes
        /// DocumentMemoryStream.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Text colour for the cell being built, shared by GenerateReportData and AddTable; each
        /// title and body cell resets it to black before applying its code, so a colour never
        /// carries into the next cell.
        /// </summary>
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Name/value pairs printed as one run of "Name: Value" items under the description;
        /// GeneratePDF replaces this dictionary with its reportParameters argument, which must not
        /// be null because Count is read.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        /// <summary>
        /// Chapter titles keyed by the index of a table in Data.Report.Tables; a table whose index
        /// has no entry is printed without a title.
        /// </summary>
        public Dictionary<int,string> ReportDataHeaders { get; set; }
        /// <summary>
        /// Notes keyed by the same table index, each drawn as a one-cell panel directly under its
        /// table.
        /// </summary>
        public Dictionary<int,string> ReportDataFooters { get; set; }
        /// <summary>
        /// Text of the green banner printed before all tables; null or empty skips the banner.
        /// </summary>
        public String ReportDataHeader { get; set; }
        /// <summary>
        /// Printed before the data tables with AddTable's smaller styling, using only its first
        /// table; skipped while its DataSet holds no tables.
        /// </summary>
        public ReportData ReportDataHeaderTable { get; set; }
        /// <summary>
        /// Every table in Data.Report is printed in index order, all sharing Data.HeaderTitles and
        /// Data.HeaderWidths, so each table needs the same column count as those arrays.
        /// </summary>
        public ReportData Data { get; set; }
        /// <summary>
        /// Printed after all data tables, under the same rules as ReportDataHeaderTable.
        /// </summary>
        public ReportData ReportDataFooterTable { get; set; }

        /// <summary>
        /// closeWriterOpen is copied to CloseStream and to the writer; when true, closing the
        /// document also closes the memory stream.
        /// </summary>
        public PDFPostInvoicing(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, Rectangle pageSize)
        {
            // Document takes margins as left, right, top, bottom, so the arguments are reordered
            // from this constructor's left, top, right, bottom.
            PDFDocument = new Document(pageSize, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            ReportDataHeaders = new Dictionary<int, string>();
            ReportDataFooters = new Dictionary<int, string>();

            // Each ReportData starts with an empty DataSet, so the Tables.Count checks in
            // GenerateReportData read zero instead of failing on null when a caller fills nothing.
            ReportDataHeaderTable = new ReportData() { Report = new DataSet() };
            ReportDataFooterTable = new ReportData() { Report = new DataSet() };
            Data = new ReportData() { Report = new DataSet() };

            // The writer and its page-event handler are set here, before GeneratePDF opens the
            // document, so the first page already raises the header event.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Steps run in a fixed order: open, description, parameter line, spacer, graph, tables,
        /// close. Closing flushes the PDF into DocumentMemoryStream, and that same stream instance
        /// is returned.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, string reportShortTitle, PDFBase.HeaderImage reportClientImage, string reportProductImage, string description, Dictionary<string, string> reportParameters)
        {
            ReportTitle = reportTitle;
            ReportClientImage = reportClientImage;
            ReportDescription = description;
            ReportParamaters = reportParameters;

            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                // Two newlines after the description leave a gap before the parameter items.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    // Chunks are added outside any paragraph, so all parameters flow on one line,
                    // wrapping as needed, each followed by five spaces; {"Region": "North",
                    // "Type": "Final"} reads "Region: North     Type: Final     ".
                    PDFDocument.Add(new Chunk(parameter.Key + ": " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                // A blank paragraph ends the run of parameter chunks and adds a gap, but only when
                // something was written above it.
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // The graph is shrunk to 60% of its size before being placed; when ReportGraph is
                // null no graph is drawn.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData();

            // Close writes the remaining PDF data into the memory stream and, when CloseStream is
            // true, closes that stream as well.
            PDFDocument.Close();

            if (!CloseStream)
            {
                // With the stream left open it is rewound so the caller reads the PDF from the
                // start; a closed MemoryStream would throw on Position, so the rewind is skipped
                // then, and ToArray still works on it.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception thrown while building tables is passed on to the caller, so an
        /// incomplete PDF is never returned as if generation had succeeded.
        /// </summary>
        private void GenerateReportData()
        {
            try
            {
                // The optional banner: a one-column table at 97% width with grey top and bottom
                // rules, green fill and white 8-point text.
                if (!String.IsNullOrEmpty(ReportDataHeader))
                {
                    PdfPTable theTable = new PdfPTable(1);

                    theTable.DefaultCell.Padding = 15;

                    theTable.SetWidths(new float[] { 100f });
                    theTable.WidthPercentage = 97; //97%

                    theTable.DefaultCell.BorderWidthLeft = 0;
                    theTable.DefaultCell.BorderWidthRight = 0;
                    theTable.DefaultCell.BorderWidthTop = 0.4f;
                    theTable.DefaultCell.BorderWidthBottom = 0.4f;

                    theTable.DefaultCell.BorderColorBottom = WebColors.GetRgbColor("#D3D3D3");
                    theTable.DefaultCell.BorderColorTop = WebColors.GetRgbColor("#D3D3D3");

                    theTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#99CC00");

                    theTable.AddCell(new Phrase(ReportDataHeader, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.WHITE)));

                    PDFDocument.Add(theTable);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // AddTable reads Tables[0] without a check, so this Count test is what keeps an
                // empty header DataSet from throwing.
                if(ReportDataHeaderTable.Report.Tables.Count > 0)
                {
                    PDFDocument.Add(AddTable(ReportDataHeaderTable));
                    
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Table i, its optional title ReportDataHeaders[i] and its optional note
                // ReportDataFooters[i] are printed together, in index order.
                for (int i = 0; i != Data.Report.Tables.Count; i++)
                {
                    if (ReportDataHeaders.ContainsKey(i))
                    {
                        // A Chapter also makes an entry in the PDF outline; the table index i is
                        // passed as its number.
                        Chapter chapter = new Chapter(ReportDataHeaders[i], i);

                        // The outline text drops everything from "Duration" on, so a title "Calls
                        // Duration: 3h" is bookmarked as "Calls " while the page shows the full
                        // title.
                        if (ReportDataHeaders[i].IndexOf("Duration") != -1)
                        {
                            chapter.BookmarkTitle = ReportDataHeaders[i].Substring(0, ReportDataHeaders[i].IndexOf("Duration"));
                        }
                        else
                        {
                            chapter.BookmarkTitle = ReportDataHeaders[i];
                        }
                        PDFDocument.Add(chapter);

                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // The column count comes from table i, while widths and titles come from Data
                    // for every table; SetWidths needs as many widths as there are columns, so
                    // these must agree.
                    int numberOfColumns = Data.Report.Tables[i].Columns.Count;
                    PdfPTable theTable = new PdfPTable(numberOfColumns);

                    theTable.DefaultCell.Padding = 3;

                    theTable.SetWidths(Data.HeaderWidths);
                    theTable.WidthPercentage = 95;

                    // One title row: each HeaderTitles entry fills one cell, so HeaderTitles needs
                    // one entry per column for the body rows to line up under it.
                    foreach (string item in Data.HeaderTitles)
                    {
                        textColor = BaseColor.BLACK;

                        // DefaultCell is shared by every AddCell(Phrase) call on this table, so
                        // its borders and alignment are set again for each title cell, undoing an
                        // alignment a previous title code chose.
                        theTable.DefaultCell.BorderWidth = 0f;
                        theTable.DefaultCell.BorderWidthBottom = 0.8f;
                        theTable.DefaultCell.BorderColorBottom = BaseColor.GRAY;
                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        // A null title becomes an empty cell instead of throwing.
                        string holder = "";

                        if (!String.IsNullOrEmpty(item))
                        {
                            holder = item;
                        }
                        // A cell code is text that starts with "t:" and has at least four
                        // characters; the two code letters are read from positions 2 and 3, as in
                        // "t:tr:12.50", which gives a right-aligned "12.50". Any other text is
                        // shown as it is.
                        if (holder.StartsWith("t:", StringComparison.Ordinal) && holder.Length >= 4)
                        {
                            // ToLower makes the two code letters case-insensitive, while the "t:"
                            // prefix itself must be lower case. Only the alignment codes act on
                            // title cells; any other code is still stripped from the text.
                            switch (holder.Substring(2, 2).ToLower())
                            {
                                case "tl":
                                    theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    break;
                                case "tr":
                                    theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                    break;
                                case "tc":
                                    theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    break;
                            }
                            try
                            {
                                if (holder.Length > 4)
                                {
                                    // Text starts after the first colon found from index 2 on;
                                    // with no second colon, as in "t:tr12", IndexOf returns -1 and
                                    // the whole string, prefix included, is shown.
                                    Phrase phrase = new Phrase(holder.Substring(holder.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, textColor));

                                    theTable.AddCell(phrase);
                                }
                                else
                                {
                                    // Exactly four characters, such as "t:tc", is a code with no
                                    // text and gives an empty cell.
                                    theTable.AddCell("");
                                }
                            }
                            catch { }
                        }
                           
                        else
                        {
                            Phrase phrase = new Phrase(holder, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, textColor));

                            theTable.AddCell(phrase);
                        }
                    }
                    // Marking the first row as a header makes iText repeat the title row at the
                    // top of each page the table runs onto.
                    theTable.HeaderRows = 1;
                    theTable.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
                    for (int j = 0; j != Data.Report.Tables[i].Rows.Count; j++)
                    {
                        // bFlag records whether the previous cell in this row drew a right-hand
                        // box border; it starts false on each row.
                        bool bFlag = false;
                        for (int k = 0; k < numberOfColumns; k++)
                        {
                            // Every cell is read as text through ToString, so codes can sit in a
                            // column of any type; a DBNull value reads as an empty string.
                            string holder = Data.Report.Tables[i].Rows[j][k].ToString();

                            // All DefaultCell settings are reset for each body cell, so a code
                            // applied to one cell cannot leak into the next.
                            theTable.DefaultCell.BorderWidth = 0f;
                            textColor = BaseColor.BLACK;
                            theTable.DefaultCell.BorderWidthRight = 0f;
                            theTable.DefaultCell.BorderWidthLeft = 0f;
                            theTable.DefaultCell.BorderWidthBottom = 0.4f;
                            theTable.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                            theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            theTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                            int? colSpan = null;
                            // Codes group as: nb drops the bottom rule, tl/tr/tc align, ab/s3/s4
                            // draw a box, hl gives a dark fill with white text, cr/co/cb/cg/lr
                            // colour the text, si/s1/s2 give a grey left-aligned label, and m2 to
                            // m7 and ma merge columns. An unknown code still has its prefix
                            // stripped.
                            if (holder.StartsWith("t:", StringComparison.Ordinal) && holder.Length >= 4)
                            {
                                switch (holder.Substring(2, 2).ToLower())
                                {
                                    case "nb":
                                        theTable.DefaultCell.BorderWidthBottom = 0f;
                                        bFlag = false;
                                        break;
                                    case "tl":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        break;
                                    case "tr":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                        break;
                                    case "tc":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                        break;
                                    case "ab":
                                        // Adjacent boxed cells share one line: the first draws a
                                        // left border and each following one relies on its
                                        // neighbour's right border. Three boxed cells in a row get
                                        // left borders of 0.4, 0 and 0, and each gets a right
                                        // border of 0.4.
                                        if (bFlag)
                                            theTable.DefaultCell.BorderWidthLeft = 0f;
                                        else
                                            theTable.DefaultCell.BorderWidthLeft = 0.4f;
                                        theTable.DefaultCell.BorderWidthRight = 0.4f;
                                        bFlag = true;
                                        break;
                                    case "hl":
                                        theTable.DefaultCell.BackgroundColor = BaseColor.DARK_GRAY;
                                        theTable.DefaultCell.BorderColorBottom = BaseColor.DARK_GRAY;
                                        textColor = BaseColor.WHITE;
                                        bFlag = false;
                                        break;
                                    case "cr":
                                        textColor = BaseColor.RED;
                                        break;
                                    case "co":
                                        textColor = WebColors.GetRgbColor("#FFA500");
                                        break;
                                    case "cb":
                                        textColor = BaseColor.BLUE;
                                        break;
                                    case "cg":
                                        textColor = WebColors.GetRgbColor("#007F0E");
                                        break;
                                    case "lr":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        textColor = BaseColor.RED;
                                        break;
                                    case "si":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        theTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EAEAEA");
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "s1":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        theTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EAEAEA");
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "s2":
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        theTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EAEAEA");
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "s3":
                                        if (bFlag)
                                            theTable.DefaultCell.BorderWidthLeft = 0f;
                                        else
                                            theTable.DefaultCell.BorderWidthLeft = 0.4f;
                                        theTable.DefaultCell.BorderWidthRight = 0.4f;
                                        bFlag = true;
                                        theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        break;
                                    case "s4":
                                        if (bFlag)
                                            theTable.DefaultCell.BorderWidthLeft = 0f;
                                        else
                                            theTable.DefaultCell.BorderWidthLeft = 0.4f;
                                        theTable.DefaultCell.BorderWidthRight = 0.4f;
                                        bFlag = true;
                                        textColor = BaseColor.RED;
                                        break;
                                    case "m2":
                                        colSpan = 2;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "m3":
                                        colSpan = 3;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "m4":
                                        colSpan = 4;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "m5":
                                        colSpan = 5;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "m6":
                                        colSpan = 6;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "m7":
                                        // m7 spans six columns, as m6 does, and also colours the
                                        // text red.
                                        colSpan = 6;
                                        textColor = BaseColor.RED;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    case "ma":
                                        // ma spans the table's full column count, so in the first
                                        // column it fills the whole row.
                                        colSpan = theTable.NumberOfColumns;
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                    default:
                                        theTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                        break;
                                }
                                try
                                {
                                    if (holder.Length > 4)
                                    {
                                        string holder1 = holder.Substring(holder.IndexOf(":", 2) + 1);
                                        if (colSpan != null)
                                        {
                                            // A merged cell is built as a PdfPCell so that Colspan
                                            // can be set; it is added as built, taking its borders
                                            // from the lines below rather than from DefaultCell.
                                            PdfPCell cell = new PdfPCell(new Phrase(holder1, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, textColor)));
                                            cell.Colspan = colSpan.Value;
                                            cell.BorderWidthTop = 0f;
                                            cell.BorderWidthLeft = 0f;
                                            cell.BorderWidthRight = 0f;
                                            cell.BorderWidthBottom = 0.4f;
                                            cell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                                            // Skips the data columns the merged cell covers: in a
                                            // 5-column row with "t:m3:Total" in column 1, k
                                            // becomes 3 here and 4 after the loop step, so columns
                                            // 2 and 3 are never read and the row still fills five
                                            // slots.
                                            k += colSpan.Value - 1;
                                            theTable.AddCell(cell);
                                        }
                                        else
                                        {
                                            Phrase phrase = new Phrase(holder1, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, textColor));
                                            theTable.AddCell(phrase);
                                        }

                                        
                                    }
                                    else
                                    {
                                        theTable.AddCell("");
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                Phrase phrase = new Phrase(holder, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, textColor));
                                theTable.AddCell(phrase);
                                // A plain cell breaks a run of boxed cells, so the next boxed cell
                                // draws its own left border.
                                bFlag = false;
                            }
                        }
                    }
                    PDFDocument.Add(theTable);

                    // The note panel: one column at 97% width, light rules, ivory fill and dark
                    // grey 8-point text.
                    if (ReportDataFooters.ContainsKey(i))
                    {
                        PdfPTable footer = new PdfPTable(1);

                        footer.DefaultCell.Padding = 15;

                        footer.SetWidths(new float[] { 100f });
                        footer.WidthPercentage = 97; //97%

                        footer.DefaultCell.BorderWidthLeft = 0;
                        footer.DefaultCell.BorderWidthRight = 0;
                        footer.DefaultCell.BorderWidthTop = 0.4f;
                        footer.DefaultCell.BorderWidthBottom = 0.4f;

                        footer.DefaultCell.BorderColorBottom = WebColors.GetRgbColor("whitesmoke");
                        footer.DefaultCell.BorderColorTop = WebColors.GetRgbColor("whitesmoke");

                        footer.DefaultCell.BackgroundColor = WebColors.GetRgbColor("ivory");

                        footer.AddCell(new Phrase(ReportDataFooters[i], FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                        PDFDocument.Add(footer);
                        
                    }
                    // Two blank paragraphs separate each table block from the next.
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }

                
                    
                   
                // Same check as for the header table, since AddTable needs at least one table.
                if (ReportDataFooterTable.Report.Tables.Count > 0)
                {
                    PDFDocument.Add(AddTable(ReportDataFooterTable));

                    PDFDocument.Add(new Paragraph(" "));
                }

            }
            catch (Exception e)
            {
                String error = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Builds a table from the first table of data only, in a smaller style: 8-point titles,
        /// 6-point body text whatever data.FontSize holds, and no merge or label codes. The caller
        /// must make sure Report holds a table, because Tables[0] is read directly.
        /// </summary>
        private PdfPTable AddTable(ReportData data)
        {
            int numberOfColumns = data.Report.Tables[0].Columns.Count;

            PdfPTable theTable = new PdfPTable(numberOfColumns);

            theTable.DefaultCell.Padding = 3;

            theTable.SetWidths(data.HeaderWidths);
            theTable.WidthPercentage = 95;

            // Declared outside the title loop, so boxed "ab" title cells chain their borders the
            // same way body cells do; it is cleared again at the start of each body row.
            bool bFlag = false;

            foreach (string item in data.HeaderTitles)
            {
                textColor = BaseColor.BLACK;

                theTable.DefaultCell.BorderWidth = 0f;
                theTable.DefaultCell.BorderWidthBottom = 0.8f;
                theTable.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
                theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // Unlike the main tables, a null title here throws on StartsWith. It is therefore a
                // precondition that every HeaderTitles entry is non-null.
                string holder = item;

                if (holder.StartsWith("t:", StringComparison.Ordinal) && holder.Length >= 4)
                {
                    switch (holder.Substring(2, 2).ToLower())
                    {
                        case "tl":
                            theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            break;
                        case "tr":
                            theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            break;
                        case "tc":
                            theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            break;
                        case "ab":
                            if (bFlag)
                                theTable.DefaultCell.BorderWidthLeft = 0f;
                            else
                                theTable.DefaultCell.BorderWidthLeft = 0.8f;
                            // In the title row an "ab" box also draws a top rule, which is cleared
                            // before the body rows start.
                            theTable.DefaultCell.BorderWidthTop = 0.8f;
                            theTable.DefaultCell.BorderWidthRight = 0.8f;
                            bFlag = true;
                            break;
                    }
                    try
                    {
                        if (holder.Length > 4)
                        {
                            Phrase phrase = new Phrase(holder.Substring(holder.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, textColor));
                            theTable.AddCell(phrase);
                        }
                        else
                        {
                            theTable.AddCell("");
                        }
                    }
                    catch { }
                }
                else
                {
                    Phrase phrase = new Phrase(holder, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, textColor));
                    theTable.AddCell(phrase);
                }
            }
            theTable.HeaderRows = 1;
            theTable.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
            // Clears any top rule an "ab" title set on DefaultCell, so body cells start without
            // one.
            theTable.DefaultCell.BorderWidthTop = 0f;
            for (int j = 0; j != data.Report.Tables[0].Rows.Count; j++)
            {
                // Each body row starts a fresh run, so a box never joins one in the row above.
                bFlag = false;
                for (int k = 0; k < numberOfColumns; k++)
                {
                    string holder = data.Report.Tables[0].Rows[j][k].ToString();

                    theTable.DefaultCell.BorderWidth = 0f;
                    textColor = BaseColor.BLACK;
                    theTable.DefaultCell.BorderWidthRight = 0f;
                    theTable.DefaultCell.BorderWidthLeft = 0f;
                    theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // A null background clears an earlier "hl" fill; it is set for each cell
                    // because DefaultCell is shared.
                    theTable.DefaultCell.BackgroundColor = null;
                    if (holder.StartsWith("t:", StringComparison.Ordinal) && holder.Length >= 4)
                    {
                        switch (holder.Substring(2, 2).ToLower())
                        {
                            case "nb":
                                theTable.DefaultCell.BorderWidthBottom = 0f;
                                bFlag = false;
                                break;
                            case "tl":
                                theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                break;
                            case "tr":
                                theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                break;
                            case "tc":
                                theTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                break;
                            case "ab":
                                if (bFlag)
                                    theTable.DefaultCell.BorderWidthLeft = 0f;
                                else
                                    theTable.DefaultCell.BorderWidthLeft = 0.8f;
                                theTable.DefaultCell.BorderWidthRight = 0.8f;
                                bFlag = true;
                                break;
                            case "hl":
                                theTable.DefaultCell.BackgroundColor = BaseColor.DARK_GRAY;
                                theTable.DefaultCell.BorderColorBottom = BaseColor.DARK_GRAY;
                                textColor = BaseColor.WHITE;
                                bFlag = false;
                                break;
                            case "cr":
                                textColor = BaseColor.RED;
                                break;
                            case "co":
                                textColor = WebColors.GetRgbColor("#FFA500");
                                break;
                            case "cb":
                                textColor = BaseColor.BLUE;
                                break;
                            case "cg":
                                textColor = WebColors.GetRgbColor("#007F0E");
                                break;
                        }
                        try
                        {
                            if (holder.Length > 4)
                            {
                                // Body text here is fixed at 6 points, unlike the main tables,
                                // which use Data.FontSize.
                                Phrase phrase = new Phrase(holder.Substring(holder.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 6, Font.NORMAL, textColor));
                                theTable.AddCell(phrase);
                            }
                            else
                            {
                                theTable.AddCell("");
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        Phrase phrase = new Phrase(holder, FontFactory.GetFont("Helvetica", 6, Font.NORMAL, textColor));
                        theTable.AddCell(phrase);
                        bFlag = false;
                    }
                }
            }

            return theTable;
        }

        /// <summary>
        /// Builds an empty DataTable with one text column per Data.HeaderTitles entry, named "0",
        /// "1" and so on, so rows filled into it match the column count the layout expects;
        /// HeaderTitles must be set first.
        /// </summary>
        public DataTable CreateTableColumns()
        {
            DataTable dataTable = new DataTable();
            for (int i = 0; i != Data.HeaderTitles.Length; i++)
            {
                dataTable.Columns.Add(i.ToString());
            }
            return dataTable;
        }

        /// <summary>
        /// Same as CreateTableColumns, but sized from the given ReportData, as for the header and
        /// footer tables.
        /// </summary>
        public DataTable CreateHeaderTableColumns(ReportData dataTable)
        {
            DataTable returnedTable = new DataTable();
            for (int i = 0; i != dataTable.HeaderTitles.Length; i++)
            {
                returnedTable.Columns.Add(i.ToString());
            }
            return returnedTable;
        }

        /// <summary>
        /// Holds one part of the report: its tables, the column widths passed to SetWidths, the
        /// title row texts and the body font size.
        /// </summary>
        public class ReportData
        {
            public DataSet Report { get; set; }
            public float[] HeaderWidths { get; set; }
            public string[] HeaderTitles { get; set; }
            /// <summary>
            /// Body text size in points for the main data tables, 6 unless set; AddTable does not
            /// read it.
            /// </summary>
            private int _fontSize = 6;
            public int FontSize
            {
                get
                {
                    return _fontSize;
                }
                set
                {
                    _fontSize = value;
                }
            }
        }

        /// <summary>
        /// Draws the page header when each page starts and the footer when it ends. The header is
        /// drawn through the writer passed with the event, which belongs to the report being built.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

    }
}
