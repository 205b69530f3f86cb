/*
 * Builds a tabular PDF report with iTextSharp into an in-memory stream. A constructor sizes an A4
 * page, portrait or landscape from the static ShowInLandscape, creates empty parameter, heading
 * and footer collections and two empty DataSets, and attaches a PdfWriter whose page event draws
 * the shared page header and footer. The caller then fills those collections and DataSets and
 * calls GeneratePDF. GeneratePDF writes the description, the parameters and the optional graph,
 * and hands over to GenerateReportData, which renders the banner, the summary table, one table per
 * data table and the footers. GeneratePDF then closes the document and returns the stream. Any
 * cell or title text that starts with "t:" and a two-letter code sets that cell's alignment,
 * colour, borders or column span before the rest of the text is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// Report builder on top of PDFBase; the document, stream, title, description, graph and
    /// CloseStream members it uses come from that base class.
    /// </summary>
    public class PDFRoundSheetHelper0 : PDFBase
    {
        /// <summary>
        /// Static, so one value is shared by every instance; each GeneratePDF call overwrites it
        /// with its short title.
        /// </summary>
        public static string ReportTitleIdentifier { get; set; }

        /// <summary>
        /// Name/value pairs printed on one line under a "Report Parameters:" label; an empty
        /// dictionary prints nothing.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        /// <summary>
        /// Section headings keyed by table index in Data.Report; a table whose index has no key
        /// gets no chapter heading.
        /// </summary>
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        /// <summary>
        /// Footers keyed by table index in Data.Report; each is drawn as a shaded one-cell box
        /// directly under that table.
        /// </summary>
        public Dictionary<int, string> ReportDataFooters { get; set; }

        /// <summary>
        /// Text of the green banner drawn above everything else in the data area; null or empty
        /// skips the banner.
        /// </summary>
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Summary table drawn before the main tables; only its first DataTable is rendered.
        /// </summary>
        public ReportData ReportDataHeaderTable { get; set; }
        /// <summary>
        /// Text of the closing banner after all tables; null or empty skips it.
        /// </summary>
        public string ReportDataFooter { get; set; }
        /// <summary>
        /// Main report content; each DataTable in Report becomes its own PDF table, all sharing one
        /// set of widths and titles.
        /// </summary>
        public ReportData Data { get; set; }

        /// <summary>
        /// Bundles one DataSet with the column widths and title cells used to lay out its tables.
        /// </summary>
        public class ReportData
        {
            /// <summary>
            /// Tables to render; each row's values are turned into strings cell by cell.
            /// </summary>
            public DataSet Report { get; set; }
            /// <summary>
            /// Relative column widths handed to PdfPTable.SetWidths, so the array needs one entry
            /// per DataTable column.
            /// </summary>
            public float[] HeaderWidths { get; set; }
            /// <summary>
            /// Title cells for the repeated header row; they may carry "t:" codes, and their count
            /// should equal the column count so that they fill exactly the first row.
            /// </summary>
            public string[] HeaderTitles { get; set; }
            /// <summary>
            /// Font size for plain and coded data cells of the main tables and for the top banner;
            /// the summary table ignores it and uses fixed sizes.
            /// </summary>
            public int FontSize
            {
                get { return _fontSize; }
                set { _fontSize = value; }
            }
            private int _fontSize = 6;
        }

        private static bool _showInLandscape;
        /// <summary>
        /// Static and read only in the constructors, so it must be set before an instance is
        /// created and then applies to every later instance.
        /// </summary>
        public static bool ShowInLandscape
        {
            get { return _showInLandscape; }
            set { _showInLandscape = value; }
        }

        private bool _breakOnNewVehicles = false;
        /// <summary>
        /// When true, every chapter after the first (index above 0) starts on a new page.
        /// </summary>
        public bool BreakOnNewVehicles
        {
            get { return _breakOnNewVehicles; }
            set { _breakOnNewVehicles = value; }
        }

        /// <summary>
        /// Set only by the five-argument constructor; the four-argument one keeps its writer in a
        /// local.
        /// </summary>
        private PdfWriter pdfWrite;

        #region Public Methods

        /// <summary>
        /// Default contructor creating margins and memory stream
        /// </summary>
        /// <param name="paddingLeft">This is the padding on the left.</param>
        /// <param name="paddingTop">This is the padding on the top.</param>
        /// <param name="paddingRight">This is the padding on the right.</param>
        /// <param name="paddingBottom">This is the padding on the bottom.</param>
        public PDFRoundSheetHelper0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Document takes margins as left, right, top, bottom, so the constructor arguments
            // (left, top, right, bottom) are passed in a different order. Rotate swaps the A4
            // width and height.
            if (ShowInLandscape)
                PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            else
                PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            // The whole PDF is written to this stream; nothing goes to disk.
            DocumentMemoryStream = new MemoryStream();

            // Everything starts empty rather than null, so the Count checks in GeneratePDF and
            // GenerateReportData work before the caller adds anything.
            ReportParamaters = new Dictionary<string, string>();
            ReportDataHeaders = new Dictionary<int, string>();
            ReportDataFooters = new Dictionary<int, string>();
            // The summary table is skipped while this DataSet has no tables.
            ReportDataHeaderTable = new ReportData() { Report = new DataSet() };
            Data = new ReportData() { Report = new DataSet() };

            // This writer is not stored. The page event below draws through the writer it is
            // given.
            var writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Without this event no page header or footer would be drawn.
            writer.PageEvent = new itsEvents();
            // Keeps the MemoryStream open after the document closes, so the caller can still read
            // the returned stream.
            writer.CloseStream = false;
        }

        /// <summary>
        /// Same setup as the four-argument constructor, but closeWriterOpen decides both the base
        /// CloseStream flag and whether closing the document also closes the stream.
        /// </summary>
        public PDFRoundSheetHelper0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            if (ShowInLandscape)
                PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            else
                PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            ReportParamaters = new Dictionary<string, string>();
            ReportDataHeaders = new Dictionary<int, string>();
            ReportDataFooters = new Dictionary<int, string>();
            ReportDataHeaderTable = new ReportData() { Report = new DataSet() };
            Data = new ReportData() { Report = new DataSet() };

            // Each instance keeps its own writer.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // GeneratePDF reads this flag later: when it is true the stream is closed with the
            // document and is not rewound.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// The primary method used to generate the Pdf document with the following params
        /// </summary>
        /// <param name="reportTitle"></param>
        /// <param name="reportShortTitle"></param>
        /// <param name="reportDescription"></param>
        public MemoryStream GeneratePDF(string reportTitle, string reportShortTitle, string reportDescription)
        {

            // Stores the title values before Open, so they are already set when the page events
            // first run.
            ReportTitle = reportTitle;
            ReportTitleIdentifier = reportShortTitle;
            ReportDescription = reportDescription;


            // Content can only be added after Open; the page header comes from the event attached
            // in the constructor.
            PDFDocument.Open();

            // The two newlines leave space between the description and whatever follows.
            if (!String.IsNullOrEmpty(ReportDescription)) PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 10, Font.NORMAL)));
            // Parameters are added as Chunks rather than Paragraphs, so they flow on one line with
            // five spaces between entries.
            if (ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Chunk("Report Parameters:\n", FontFactory.GetFont("Helvetica", 8, Font.UNDERLINE)));
                foreach (KeyValuePair<string, string> entry in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(entry.Key + " : " + entry.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }
            // A blank spacer paragraph is added only if a description or parameters were written.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0) PDFDocument.Add(new Paragraph(" "));
            // The graph image is scaled to 60% of its size before it is added.
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }
            // All tables are added before Close, because Close finishes the PDF in the stream.
            GenerateReportData();
            PDFDocument.Close();
            // Rewinds the stream to the start so the caller reads the PDF from its first byte; a
            // closed stream is returned as it is.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }

        /// <summary>
        /// This method does all the grunt work for you
        /// </summary>
        private void GenerateReportData()
        {
            // One colour variable shared by all cells; each title and data cell resets it to black
            // before its code may change it.
            BaseColor rowFontColour = BaseColor.BLACK;

            // Any uncaught exception below ends the data area early; its message is written into
            // the PDF and GeneratePDF still closes the document.
            try
            {
                int i;

                // Banner is a single-cell table with top and bottom rules only and white text in
                // Data.FontSize.
                if (!String.IsNullOrEmpty(ReportDataHeader))
                {
                    PdfPTable reportHeader = new PdfPTable(1);
                    reportHeader.DefaultCell.Padding = 15;
                    // A single column set to 100 takes the table's whole 97% width.
                    reportHeader.SetWidths(new float[] { 100 });
                    reportHeader.WidthPercentage = 97;
                    reportHeader.DefaultCell.BorderWidthLeft = 0;
                    reportHeader.DefaultCell.BorderWidthRight = 0;
                    reportHeader.DefaultCell.BorderWidthTop = 0.4f;
                    reportHeader.DefaultCell.BorderWidthBottom = 0.4f;
                    reportHeader.DefaultCell.BorderColorBottom = WebColors.GetRgbColor("#D3D3D3"); ;
                    reportHeader.DefaultCell.BorderColorTop = WebColors.GetRgbColor("#D3D3D3");
                    reportHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#99CC00"); ;

                    reportHeader.AddCell(new Phrase(this.ReportDataHeader, FontFactory.GetFont("Helvetica", this.Data.FontSize, Font.NORMAL, BaseColor.WHITE)));
                    PDFDocument.Add(reportHeader);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // i stays 0 here, so only Tables[0] of the summary DataSet is drawn; the later
                // loop reuses i for the main tables.
                i = 0;
                if (ReportDataHeaderTable.Report.Tables.Count > 0)
                {
                    // The DataTable's column count, not the titles or widths, fixes how many cells
                    // form a row.
                    int cols = this.ReportDataHeaderTable.Report.Tables[i].Columns.Count;
                    PdfPTable headerTable = new PdfPTable(cols);
                    headerTable.DefaultCell.Padding = 3;
                    // The widths array must match cols, or this call throws and the outer catch
                    // ends the data area.
                    headerTable.SetWidths(this.ReportDataHeaderTable.HeaderWidths);
                    headerTable.WidthPercentage = 95;

                    // Titles are added in order and fill the first row, which HeaderRows then
                    // repeats on each page the table spans.
                    foreach (string headerTitle in ReportDataHeaderTable.HeaderTitles)
                    {
                        // AddCell(Phrase) copies the table's DefaultCell, so every setting is
                        // reset before each title to stop one title's code leaking into the next.
                        rowFontColour = BaseColor.BLACK;
                        headerTable.DefaultCell.BorderWidth = 0;
                        headerTable.DefaultCell.BorderWidthBottom = 0.8f;
                        headerTable.DefaultCell.BorderColorBottom = BaseColor.GRAY; ;
                        headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                        string cel = headerTitle;
                        // Only a title that starts with "t:" and has at least four characters is
                        // treated as a code; any other title is shown as it is.
                        if (cel.StartsWith("t:", StringComparison.Ordinal) && cel.Length >= 4)
                        {
                            // Two characters after "t:" select the format, in any case, so
                            // "t:TL:Name" aligns left like "t:tl:Name"; an unknown code leaves the
                            // cell centred.
                            switch (cel.Substring(2, 2).ToLower())
                            {
                                case "tl":
                                    headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                    break;
                                case "tr":
                                    headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                    break;
                                case "tc":
                                    headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                                    break;
                            }
                            // Errors while adding a coded title are swallowed, and that title cell
                            // is then left out.
                            try
                            {
                                if (cel.Length > 4)
                                {
                                    // Text begins after the first colon found from index 2:
                                    // "t:tr:Total" shows "Total". Without that colon, IndexOf
                                    // gives -1 and the whole string is shown, prefix included.
                                    Phrase cell = new Phrase(cel.Substring(cel.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, rowFontColour));
                                    headerTable.AddCell(cell);
                                }
                                else
                                {
                                    // A bare four-character code such as "t:tl" gives an empty
                                    // cell that keeps the code's formatting.
                                    headerTable.AddCell("");
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            Phrase cell = new Phrase(cel, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, rowFontColour));
                            headerTable.AddCell(cell);
                        }
                    }
                    // Make sure we repeat this Header

                    headerTable.HeaderRows = 1;
                    // Sets the border colour for all sides as the base for the data cells; bottom
                    // colour and widths are then set for each cell.
                    headerTable.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
                    // Alright, give us our data now


                    for (int c = 0; c != ReportDataHeaderTable.Report.Tables[i].Rows.Count; c++)
                    {
                        // Reset at each row; it records whether the cell just added drew a box
                        // border, so the next boxed cell can leave out its left edge instead of
                        // doubling the line.
                        bool breakOnBottomPart = false;
                        // Walks the DataTable's columns one by one; the summary table has no
                        // column spans, so each column gives one cell.
                        for (int ii = 0; ii < cols; ii++)
                        {
                            // A DBNull value turns into an empty string and becomes a plain empty
                            // cell.
                            string rowCell = ReportDataHeaderTable.Report.Tables[i].Rows[c][ii].ToString();

                            // Defaults for every data cell: no side borders, thin light-grey
                            // bottom rule, no fill, centred.
                            headerTable.DefaultCell.BorderWidth = 0;
                            rowFontColour = BaseColor.BLACK;
                            headerTable.DefaultCell.BorderWidthRight = 0f;
                            headerTable.DefaultCell.BorderWidthLeft = 0f;
                            headerTable.DefaultCell.BorderWidthBottom = 0.4f;
                            headerTable.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                            headerTable.DefaultCell.BackgroundColor = null;
                            headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                            // The summary table knows fewer codes than the main tables; any other
                            // code falls back to these defaults.
                            if (rowCell.StartsWith("t:", StringComparison.Ordinal) && rowCell.Length >= 4)
                            {
                                switch (rowCell.Substring(2, 2).ToLower())
                                {
                                    // Removes the bottom rule, so this cell runs into the row
                                    // below.
                                    case "nb":
                                        headerTable.DefaultCell.BorderWidthBottom = 0f;
                                        breakOnBottomPart = false;
                                        break;
                                    case "tl":
                                        headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        break;
                                    case "tr":
                                        headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                        break;
                                    case "tc":
                                        headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                                        break;
                                    // Boxes the cell with left and right borders; after another
                                    // boxed cell the left border is dropped, because that cell's
                                    // right border already draws the line. Example: three "ab"
                                    // cells in a row get left borders 0.4, 0, 0 and right borders
                                    // 0.4 each.
                                    case "ab": // Add border
                                        if (breakOnBottomPart)
                                        {
                                            headerTable.DefaultCell.BorderWidthLeft = 0f;
                                        }
                                        else
                                        {
                                            headerTable.DefaultCell.BorderWidthLeft = 0.4f;
                                        }

                                        headerTable.DefaultCell.BorderWidthRight = 0.4f;
                                        breakOnBottomPart = true;
                                        break;
                                    // Dark filled cell with white text; it clears the box flag so
                                    // a following boxed cell draws its own left border.
                                    case "hl": // Header lines
                                        headerTable.DefaultCell.BackgroundColor = BaseColor.DARK_GRAY;
                                        headerTable.DefaultCell.BorderColorBottom = BaseColor.DARK_GRAY;
                                        rowFontColour = BaseColor.WHITE;
                                        breakOnBottomPart = false;
                                        break;
                                    // Colour codes change only the text colour and leave the box
                                    // flag as it is.
                                    case "cr": //coloured red
                                        rowFontColour = BaseColor.RED;
                                        break;
                                    case "co": //coloured orange
                                        rowFontColour = WebColors.GetRgbColor("#FFA500");
                                        break;
                                    case "cb": //coloured blue
                                        rowFontColour = BaseColor.BLUE;
                                        break;
                                    case "cg": //coloured green
                                        rowFontColour = WebColors.GetRgbColor("#007F0E");
                                        break;
                                }
                                // Any error while adding a coded cell is swallowed, and that cell
                                // is left out of the row.
                                try
                                {
                                    if (rowCell.Length > 4)
                                    {
                                        Phrase cell = new Phrase(rowCell.Substring(rowCell.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 6, Font.NORMAL, rowFontColour));
                                        headerTable.AddCell(cell);
                                    }
                                    else
                                    {
                                        headerTable.AddCell("");
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // A plain value is shown unchanged and ends any run of boxed
                                // cells.
                                Phrase cell = new Phrase(rowCell, FontFactory.GetFont("Helvetica", 6, Font.NORMAL, rowFontColour));
                                headerTable.AddCell(cell);
                                breakOnBottomPart = false;
                            }
                        }
                    }
                    // The whole summary table goes in as one element, followed by a spacer line.
                    PDFDocument.Add(headerTable); // Well, we have tables to show! :)
                    PDFDocument.Add(new Paragraph(" "));
                }
                
                // Loop through tables in Report DataSet
                for (i = 0; i != Data.Report.Tables.Count; i++)
                {
                    // Add section titles;
                    if (ReportDataHeaders.ContainsKey(i))
                    {
                        // Chapter number is the table index, and the heading takes the chapter's
                        // place in the PDF bookmarks.
                        Chapter aChapter = new Chapter(this.ReportDataHeaders[i], i);
                        // Bookmark text is cut just before the first "Duration": "Unit 7 Duration
                        // 3h" is bookmarked as "Unit 7 ", while the heading keeps the full text.
                        if (this.ReportDataHeaders[i].IndexOf("Duration") != -1)
                        {
                            aChapter.BookmarkTitle = this.ReportDataHeaders[i].Substring(0, this.ReportDataHeaders[i].IndexOf("Duration"));
                        }
                        else
                        {
                            aChapter.BookmarkTitle = this.ReportDataHeaders[i];
                        }
                        // The first table never forces a page break; later chapters do so only
                        // when BreakOnNewVehicles is true.
                        if (i > 0) aChapter.TriggerNewPage = BreakOnNewVehicles; else aChapter.TriggerNewPage = false;

                        PDFDocument.Add(aChapter);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // Do we have any sections here?
                    int cols = Data.Report.Tables[i].Columns.Count;
                    // Each DataTable gets its own PdfPTable sized to that table's column count.
                    PdfPTable table = new PdfPTable(cols);
                    table.DefaultCell.Padding = 3;
                    // Every table reuses the same widths, so each DataTable must have as many
                    // columns as Data.HeaderWidths has entries.
                    table.SetWidths(Data.HeaderWidths);
                    table.WidthPercentage = 95;

                    // The same title row is repeated at the top of each table.
                    foreach (string headerTitle in Data.HeaderTitles)
                    {
                        rowFontColour = BaseColor.BLACK;
                        table.DefaultCell.BorderWidth = 0;
                        table.DefaultCell.BorderWidthBottom = 0.8f;
                        table.DefaultCell.BorderColorBottom = BaseColor.GRAY; ;
                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                        string cel = headerTitle;
                        if (cel.StartsWith("t:", StringComparison.Ordinal) && cel.Length >= 4)
                        {
                            switch (cel.Substring(2, 2).ToLower())
                            {
                                case "tl":
                                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                    break;
                                case "tr":
                                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                    break;
                                case "tc":
                                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                                    break;
                            }
                            try
                            {
                                if (cel.Length > 4)
                                {
                                    Phrase cell = new Phrase(cel.Substring(cel.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, rowFontColour));
                                    table.AddCell(cell);
                                }
                                else
                                {
                                    table.AddCell("");
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            Phrase cell = new Phrase(cel, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, rowFontColour));
                            table.AddCell(cell);
                        }
                    }
                    // Make sure we repeat this Header

                    table.HeaderRows = 1;
                    // Sets the border colour for all sides as the base for the data cells; each
                    // cell still sets its own widths and bottom colour.
                    table.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
                    // Alright, give us our data now


                    for (int c = 0; c != Data.Report.Tables[i].Rows.Count; c++)
                    {
                        // Reset at each row; it records whether the cell just added drew a box
                        // border, so the next boxed cell can leave out its left edge.
                        bool breakOnBottomPart = false;
                        for (int ii = 0; ii < cols; ii++)
                        {
                            // A DBNull value turns into an empty string and becomes a plain empty
                            // cell.
                            string rowCell = Data.Report.Tables[i].Rows[c][ii].ToString();
                            // Defaults for every data cell: thin bottom rule only, centred and
                            // top-aligned, white fill, at least 15 points tall, wrapping on.
                            table.DefaultCell.BorderWidth = 0;
                            rowFontColour = BaseColor.BLACK;
                            table.DefaultCell.BorderWidthRight = 0f;
                            table.DefaultCell.BorderWidthLeft = 0f;
                            table.DefaultCell.BorderWidthBottom = 0.4f;
                            table.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                            table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                            table.DefaultCell.MinimumHeight = 15f;
                            table.DefaultCell.NoWrap = false;

                            // Codes are read only from text that starts with lowercase "t:" and
                            // has at least four characters; anything else is printed unchanged.
                            if (rowCell.StartsWith("t:", StringComparison.Ordinal) && rowCell.Length >= 4)
                            {
                                // These values feed only the spanned-cell path below and start
                                // fresh for each cell; Colspan staying null means the cell is
                                // built from DefaultCell.
                                Int32? Colspan = null;
                                Int32? Rowspan = null;
                                // Used as-is for the spanned cell's vertical and horizontal
                                // alignment unless a code replaces them.
                                Int32? Rowalignment = 0;
                                Int32? Columnalignment = 6;
                                Int32? Fontsize = null;
                                Single? BottomBorderwidth = null;

                                // Codes set options on DefaultCell for ordinary cells or the span
                                // values above for spanned cells; an unknown code only sets top
                                // alignment.
                                switch (rowCell.Substring(2, 2).ToLower())
                                {
                                    // Removes the bottom rule and ends any run of boxed cells.
                                    case "nb":
                                        table.DefaultCell.BorderWidthBottom = 0f;
                                        breakOnBottomPart = false;
                                        break;
                                    case "tl":
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        break;
                                    case "tr":
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                        break;
                                    case "tc":
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                                        break;
                                    // Boxes the cell with left and right borders; after another
                                    // boxed cell the left border is dropped so that adjacent boxes
                                    // share one line.
                                    case "ab": // Add border
                                        if (breakOnBottomPart)
                                        {
                                            table.DefaultCell.BorderWidthLeft = 0f;
                                        }
                                        else
                                        {
                                            table.DefaultCell.BorderWidthLeft = 0.4f;
                                        }

                                        table.DefaultCell.BorderWidthRight = 0.4f;
                                        breakOnBottomPart = true;
                                        break;
                                    // Dark filled cell with white text; it clears the box flag so
                                    // a following boxed cell draws its own left border.
                                    case "hl": // Header lines
                                        table.DefaultCell.BackgroundColor = BaseColor.DARK_GRAY;
                                        table.DefaultCell.BorderColorBottom = BaseColor.DARK_GRAY;
                                        rowFontColour = BaseColor.WHITE;
                                        breakOnBottomPart = false;
                                        break;
                                    case "cr": //coloured red
                                        rowFontColour = BaseColor.RED;
                                        break;
                                    case "co": //coloured orange
                                        rowFontColour = WebColors.GetRgbColor("#FFA500");
                                        break;
                                    case "cb": //coloured blue
                                        rowFontColour = BaseColor.BLUE;
                                        break;
                                    case "cg": //coloured green
                                        rowFontColour = WebColors.GetRgbColor("#007F0E");
                                        break;
                                    // Left-aligned red text.
                                    case "lr": //coloured red
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        rowFontColour = BaseColor.RED;
                                        break;
                                    // si, s1 and s2 format cells alike: left-aligned, top-aligned,
                                    // light grey fill.
                                    case "si": // Section Info
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EAEAEA");
                                        table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                                        break;
                                    case "s1":
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EAEAEA");
                                        table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                                        break;
                                    case "s2":
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EAEAEA");
                                        table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                                        break;
                                    // Boxed like "ab" and also left-aligned.
                                    case "s3":
                                        if (breakOnBottomPart)
                                        {
                                            table.DefaultCell.BorderWidthLeft = 0f;
                                        }
                                        else
                                        {
                                            table.DefaultCell.BorderWidthLeft = 0.4f;
                                        }

                                        table.DefaultCell.BorderWidthRight = 0.4f;
                                        breakOnBottomPart = true;

                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        break;
                                    // Boxed like "ab" with red text.
                                    case "s4":
                                        if (breakOnBottomPart)
                                        {
                                            table.DefaultCell.BorderWidthLeft = 0f;
                                        }
                                        else
                                        {
                                            table.DefaultCell.BorderWidthLeft = 0.4f;
                                        }

                                        table.DefaultCell.BorderWidthRight = 0.4f;
                                        breakOnBottomPart = true;

                                        rowFontColour = BaseColor.RED;
                                        break;
                                    // Spans six columns, so this cell takes the place of six row
                                    // values.
                                    case "m6":
                                        Colspan = 6;
                                        table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                                        break;
                                    // Spans six columns with red text.
                                    case "m7":
                                        Colspan = 6;
                                        rowFontColour = BaseColor.RED;
                                        table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                                        break;
                                    // Spans seven columns with a fixed height of 20 and its own
                                    // alignment values.
                                    case "m8":
                                        Colspan = 7;
                                        Rowspan = 20;
                                        Rowalignment = 1;
                                        Columnalignment = 6;
                                        break;
                                    // Like "m8" but spans eight columns and has no bottom rule.
                                    case "m9":
                                        Colspan = 8;
                                        Rowspan = 20;
                                        Rowalignment = 1;
                                        Columnalignment = 6;
                                        BottomBorderwidth = 0f;
                                        break;
                                    // Like "m9" but with a 14-point font instead of Data.FontSize.
                                    case "hd":
                                        Colspan = 8;
                                        Rowspan = 20;
                                        Rowalignment = 1;
                                        Columnalignment = 6;
                                        BottomBorderwidth = 0f;
                                        Fontsize = 14;
                                        break;
                                    // Left-aligned red text without a border.
                                    case "s5":
                                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                                        rowFontColour = BaseColor.RED;
                                        break;
                                    // Unknown codes keep the defaults; the text after the code is
                                    // still shown.
                                    default:
                                        table.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
                                        break;
                                }

                                // A failure here writes its message into the PDF as a separate
                                // paragraph and the row goes on.
                                try
                                {
                                    if (rowCell.Length > 4)
                                    {
                                        // Main cell
                                        var cellText = rowCell.Substring(rowCell.IndexOf(":", 2) + 1);

                                        // A spanned cell is built directly, not from DefaultCell,
                                        // so fill and alignment settings on DefaultCell do not
                                        // reach it and only its bottom border is drawn.
                                        if (Colspan != null)
                                        {
                                            // Only "hd" sets Fontsize; other spanned cells use
                                            // Data.FontSize.
                                            PdfPCell cell = new PdfPCell(new Phrase(cellText, FontFactory.GetFont("Helvetica", Fontsize.HasValue ? Fontsize.Value : this.Data.FontSize, Font.NORMAL, rowFontColour)));
                                            cell.Colspan = Colspan.Value;
                                            cell.BorderWidthTop = 0;
                                            cell.BorderWidthLeft = 0;
                                            cell.BorderWidthRight = 0;
                                            // A light grey 0.4 rule unless the code set its own
                                            // bottom width, as "m9" and "hd" set 0.
                                            cell.BorderWidthBottom = (BottomBorderwidth.HasValue ? BottomBorderwidth.Value : 0.4f);
                                            cell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                                            // Rowspan is used here as a fixed height in points, so
                                            // long text is cut off, not wrapped onto more lines.
                                            if (Rowspan != null) cell.FixedHeight = Rowspan.Value;
                                            // The alignment numbers from the switch are passed on
                                            // unchanged.
                                            cell.HorizontalAlignment = Columnalignment.Value;
                                            cell.VerticalAlignment = Rowalignment.Value;
                                            // Moves ii to the last covered column; the loop's own
                                            // ii++ then moves past it, so a span of 6 at ii=0 next
                                            // reads column 6.
                                            ii = ii + Colspan.Value - 1;
                                            // The spanned cell takes up Colspan slots in the PDF
                                            // row, matching the columns skipped in the DataTable
                                            // row.
                                            table.AddCell(cell);
                                        }
                                        else
                                        {
                                            // An ordinary coded cell copies DefaultCell, including
                                            // the settings the code just made.
                                            Phrase cell = new Phrase(cellText, FontFactory.GetFont("Helvetica", Fontsize.HasValue ? Fontsize.Value : this.Data.FontSize, Font.NORMAL, rowFontColour));
                                            table.AddCell(cell);
                                        }
                                    }
                                    else
                                    {
                                        // A bare four-character code gives an empty cell that
                                        // keeps the code's formatting.
                                        table.AddCell("");
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The paragraph goes into the document flow, not into the
                                    // table, and the failed cell is left out of its row.
                                    PDFDocument.Add(new Paragraph("hh" + e.Message));
                                }
                            }
                            else
                            {
                                // A plain value uses the current default format and ends any run
                                // of boxed cells.
                                Phrase cell = new Phrase(rowCell, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, rowFontColour));
                                table.AddCell(cell);
                                breakOnBottomPart = false;
                            }
                        }
                    }
                    // The whole table is added at once; with HeaderRows set to 1, its title row
                    // repeats across page breaks.
                    PDFDocument.Add(table); // Well, we have tables to show! :)

                    // Footer to report to seal off report
                    if (ReportDataFooters.ContainsKey(i))
                    {
                        // Per-table footer: a one-cell box with top and bottom rules, a light fill
                        // and dark grey 8-point text.
                        PdfPTable reportFooter = new PdfPTable(1);
                        reportFooter.DefaultCell.Padding = 15;
                        reportFooter.SetWidths(new float[] { 100 });
                        reportFooter.WidthPercentage = 97;
                        reportFooter.DefaultCell.BorderWidthLeft = 0;
                        reportFooter.DefaultCell.BorderWidthRight = 0;
                        reportFooter.DefaultCell.BorderWidthTop = 0.4f;
                        reportFooter.DefaultCell.BorderWidthBottom = 0.4f;
                        // Named web colours are used here, while the banners use hex values.
                        reportFooter.DefaultCell.BorderColorBottom = WebColors.GetRgbColor("whitesmoke");
                        reportFooter.DefaultCell.BorderColorTop = WebColors.GetRgbColor("whitesmoke");
                        reportFooter.DefaultCell.BackgroundColor = WebColors.GetRgbColor("ivory");

                        reportFooter.AddCell(new Phrase(ReportDataFooters[i], FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                        PDFDocument.Add(reportFooter);
                    }

                    // Two spacer lines separate this table (and its footer) from the next chapter.
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Closing banner styled like the top banner but with a fixed 8-point font.
                if (!String.IsNullOrEmpty(ReportDataFooter))
                {
                    PdfPTable reportFooter = new PdfPTable(1);
                    reportFooter.DefaultCell.Padding = 15;
                    reportFooter.SetWidths(new float[] { 100 });
                    reportFooter.WidthPercentage = 97;
                    reportFooter.DefaultCell.BorderWidthLeft = 0;
                    reportFooter.DefaultCell.BorderWidthRight = 0;
                    reportFooter.DefaultCell.BorderWidthTop = 0.4f;
                    reportFooter.DefaultCell.BorderWidthBottom = 0.4f;
                    reportFooter.DefaultCell.BorderColorBottom = WebColors.GetRgbColor("#D3D3D3"); ;
                    reportFooter.DefaultCell.BorderColorTop = WebColors.GetRgbColor("#D3D3D3");
                    reportFooter.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#99CC00"); ;

                    reportFooter.AddCell(new Phrase(this.ReportDataFooter, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.WHITE)));
                    PDFDocument.Add(reportFooter);
                    PDFDocument.Add(new Paragraph(" "));
                }
            }
            catch (Exception e)
            {
                // Reached for any error outside the per-cell handlers; the message is printed and
                // the remaining tables and footers are skipped.
                PDFDocument.Add(new Paragraph(e.Message));

            }

        }

        /// <summary>
        /// Method helps to setup dummy data for reports.
        /// </summary>
        /// <returns></returns>
        public DataTable CreateTableColumns()
        {
            // Returns an empty DataTable with one column per Data.HeaderTitles entry, named "0",
            // "1", … For four titles the columns are "0" to "3". Data.HeaderTitles must be set
            // first.
            DataTable dt = new DataTable();

            for (int i = 0; i != Data.HeaderTitles.Length; i++)
            {
                // Column names are just the indexes; the renderer reads values by position, not by
                // name.
                dt.Columns.Add(i.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Same as CreateTableColumns, but sized from ReportDataHeaderTable.HeaderTitles for the
        /// summary table.
        /// </summary>
        public DataTable CreateHeaderTableColumns()
        {
            DataTable dt = new DataTable();

            for (int i = 0; i != ReportDataHeaderTable.HeaderTitles.Length; i++)
            {
                dt.Columns.Add(i.ToString());
            }
            return dt;
        }
        #endregion

        /// <summary>
        /// Draws the shared page header and footer on every page through the writer it receives.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Runs as each page starts, so the shared header is drawn before that page's content.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page finishes, after its content, to draw the shared footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }

    }


}
