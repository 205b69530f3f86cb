/*
 * Builds an A4 report PDF in memory with iTextSharp from DataSets and text set on the object
 * between construction and GeneratePDF. GeneratePDF opens the document and writes the description,
 * the parameter line and an optional graph. It then hands off to GenerateReportData, which writes
 * a banner, an optional summary table, each table of Data with its optional chapter heading and
 * footnote, and an optional closing table. Cell text can start with a "t:xx:" tag that
 * GenerateReportData and AddTable read to pick alignment, colours, side borders or merged cells.
 * Both methods share the textColor field and each table's DefaultCell, and reset them before every
 * cell. A page-event helper attached in the constructor runs RenderHeader and RenderFooter as each
 * page starts and ends.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;

namespace Zalronia.Reporting.Finance
{
    /// <summary>
    /// Uses the document, stream, title, image, graph and CloseStream members it inherits from
    /// PDFBase. Callers fill the public properties after construction and then call GeneratePDF,
    /// which opens and closes the one document the constructor creates.
    /// </summary>
    public class PDFLedgerOustanding : PDFBase
    {
        /// <summary>
        /// Bundles one DataSet with the column widths and header texts used to lay out its tables.
        /// HeaderWidths needs one entry per column of each table it is used for, and HeaderTitles
        /// supplies the cells of the repeated header row.
        /// </summary>
        public class ReportData
        {
            public DataSet Report { get; set; }
            public float[] HeaderWidths { get; set; }
            public string[] HeaderTitles { get; set; }
            
            /// <summary>
            /// Point size for the data cells of the main tables in GenerateReportData. AddTable
            /// uses a fixed 6 instead, so this value does not reach the summary and closing tables.
            /// </summary>
            private int _fontSize = 6;
            public int FontSize
            {
                get { return _fontSize; }
                set
                {
                    _fontSize = value;
                }
            }
        }

        /// <summary>
        /// Name/value pairs written as "Key : Value" near the top of the report, in the
        /// dictionary's enumeration order.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        /// <summary>
        /// Chapter headings keyed by the zero-based index of the table in Data.Report that they
        /// precede; an index with no entry gets no heading.
        /// </summary>
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        /// <summary>
        /// Footnotes keyed the same way as the headings, each drawn in a shaded box under its
        /// table.
        /// </summary>
        public Dictionary<int, string> ReportDataFooters { get; set; }
        /// <summary>
        /// Text for the single-cell banner written before every table; null or empty skips the
        /// banner.
        /// </summary>
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Summary table written after the banner. Only the first DataTable of its DataSet is read,
        /// and only when the DataSet holds at least one.
        /// </summary>
        public ReportData ReportDataHeaderTable { get; set; }
        /// <summary>
        /// Main tables, one per DataTable in the DataSet, all laid out with this object's
        /// HeaderWidths, HeaderTitles and FontSize.
        /// </summary>
        public ReportData Data { get; set; }
        /// <summary>
        /// Closing table written after all main tables, read the same way as the summary table.
        /// </summary>
        public ReportData ReportDataFooterTable { get; set; }
        /// <summary>
        /// Colour for the next phrase's font. It is set to black before each cell, overwritten by
        /// colour tags, and read when that cell's font is built.
        /// </summary>
        BaseColor textColor = BaseColor.BLACK;
        
        /// <summary>
        /// This report's own writer. OnStartPage passes the writer it is given for the page being
        /// started.
        /// </summary>
        PdfWriter pdfWrite;
        
        /// <summary>
        /// Document takes its margins as left, right, top, bottom, so the arguments are passed in
        /// that order rather than in parameter order. The writer is bound to the memory stream
        /// here, before Open. When closeWriterOpen is true, the writer closes that stream as the
        /// document closes. The event helper is attached before any page exists.
        /// </summary>
        public PDFLedgerOustanding(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            ReportDataHeaders = new Dictionary<int, string>();
            ReportDataFooters = new Dictionary<int, string>();
            ReportDataHeaderTable = new ReportData { Report = new DataSet() };
            ReportDataFooterTable = new ReportData { Report = new DataSet() };
            Data = new ReportData { Report = new DataSet() };
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Writes the whole report in one pass: everything added between Open and Close lands in
        /// DocumentMemoryStream, which is returned.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, string reportShortTitle, HeaderImage reportClientImage, string reportProductImage, string description)
        {
            ReportTitle = reportTitle;
            ReportClientImage = reportClientImage;
            ReportDescription = description;

            // Open must come before any Add on the document.
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                // The description becomes its own 8pt paragraph, followed by two line breaks.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                // Chunks added straight to the document run on one after another. All parameters
                // therefore share a line and wrap only when it fills, and the trailing spaces keep
                // them apart.
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL)));
                }
            }

            // Ends the description and parameter block with a blank paragraph. It is skipped when
            // neither was written, so no gap is added before the data.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }                       

            if (ReportGraph != null)
            {
                // The graph is scaled to 60 percent of its size before it is placed above the data
                // tables.
                ReportGraph.ScalePercent(60F);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData();

            // Close finishes the PDF in the stream. With CloseStream true the writer also closes
            // the stream, which is why the rewind below is skipped: setting Position on a closed
            // MemoryStream throws.
            PDFDocument.Close();

            if (!CloseStream)
            {
                // Rewinds so the caller reads the PDF from its first byte.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the banner, summary table, each data table with its heading and footnote, and the
        /// closing table. Any exception in the block is passed on to the caller, so a PDF that
        /// stops at the failing element is not returned.
        /// </summary>
        private void GenerateReportData()
        {
            try
            {
                // The banner is a one-column table at 97 percent of the page width, holding a
                // single cell with the #99CC00 fill, white 8pt text and thin #D3D3D3 rules above
                // and below.
                if (!string.IsNullOrEmpty(ReportDataHeader))
                {
                    PdfPTable footerTable = new PdfPTable(1);
                    footerTable.DefaultCell.Padding = 15;
                    footerTable.SetWidths(new float[] { 100 });
                    footerTable.WidthPercentage = 97F;
                    footerTable.DefaultCell.BorderWidthLeft = 0;
                    footerTable.DefaultCell.BorderWidthRight = 0;
                    footerTable.DefaultCell.BorderWidthTop = 0.4F;
                    footerTable.DefaultCell.BorderWidthBottom = 0.4F;
                    footerTable.DefaultCell.BorderColorBottom = iTextSharp.text.html.WebColors.GetRgbColor("#D3D3D3");
                    footerTable.DefaultCell.BorderColorTop = iTextSharp.text.html.WebColors.GetRgbColor("#D3D3D3");
                    footerTable.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#99CC00");
                    footerTable.AddCell(new Phrase(ReportDataHeader, FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL, iTextSharp.text.BaseColor.WHITE)));
                    PDFDocument.Add(footerTable);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // The count is checked first because AddTable reads Tables[0] without checking.
                if (ReportDataHeaderTable.Report.Tables.Count > 0)
                {
                    PDFDocument.Add(AddTable(ReportDataHeaderTable));
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Each table gets, in this order, an optional chapter heading, the table with its
                // repeated header row, an optional footnote, and two blank paragraphs.
                for (int index = 0; index < Data.Report.Tables.Count; index++)
                {
                    if (ReportDataHeaders.ContainsKey(index))
                    {
                       
                        Chapter c = new Chapter(ReportDataHeaders[index], index);
                        // The bookmark keeps only the text before the first "Duration", so
                        // "Invoices Duration 30 days" is bookmarked as "Invoices " while the
                        // heading shows the full text. A heading without that word is bookmarked
                        // whole.
                        if (ReportDataHeaders[index].IndexOf("Duration") != -1)
                        {
                            c.BookmarkTitle = ReportDataHeaders[index].Substring(0, ReportDataHeaders[index].IndexOf("Duration"));
                        }
                        else
                        {
                            c.BookmarkTitle = ReportDataHeaders[index];
                        }
                        PDFDocument.Add(c);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // The column count comes from the DataTable, but widths and titles come from
                    // Data. SetWidths throws when HeaderWidths has a different length from this
                    // table's column count.
                    int columns = Data.Report.Tables[index].Columns.Count;
                    PdfPTable table = new PdfPTable(columns);
                    table.DefaultCell.Padding = 3;
                    table.SetWidths(Data.HeaderWidths);
                    table.WidthPercentage = 95F;
                    // AddCell copies the DefaultCell settings into each cell as it takes the
                    // phrase. Every header cell therefore first resets them to a grey bottom rule,
                    // no other borders and centred text, and only then lets its tag change the
                    // alignment.
                    foreach (string cellHeaderValue in Data.HeaderTitles)
                    {
                        textColor = BaseColor.BLACK;
                        table.DefaultCell.BorderWidth = 0;
                        table.DefaultCell.BorderWidthBottom = 0.8F;
                        table.DefaultCell.BorderColorBottom = BaseColor.GRAY;
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        string cellValue = "";
                        // A null title becomes an empty cell, which still fills its slot in the
                        // header row.
                        if (!string.IsNullOrEmpty(cellHeaderValue))
                        {
                            cellValue = cellHeaderValue;
                        }
                        // Tagged text has the form "t:xx:text", where xx is read from characters 2
                        // and 3 and the shown text starts after the first ':' at or after index 2.
                        // For example, "t:tl:Amount" gives tag "tl" and text "Amount". Only text
                        // that starts with "t:" and has at least four characters is tagged; any
                        // other text is shown as it is.
                        if (cellValue.StartsWith("t:", StringComparison.Ordinal) && cellValue.Length >= 4)
                        {
                            // The tag is lowercased, so "t:TL:" works like "t:tl:", but the "t:"
                            // prefix itself must be lower case. Header tags other than tl, tr and
                            // tc leave the cell centred.
                            string tag = cellValue.Substring(2, 2).ToLower();
                            switch (tag)
                            {
                                case ("tl"):
                                    {
                                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                        break;
                                    }
                                case ("tr"):
                                    {
                                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                        break;
                                    }
                                case ("tc"):
                                    {
                                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                        break;
                                    }
                                default: break;
                            }
                            try
                            {
                                // A four-character value such as "t:tl" styles an empty cell. When
                                // no ':' follows index 2, IndexOf returns -1 and the whole text is
                                // shown, prefix included: "t:tlAmount" prints as "t:tlAmount".
                                if (cellValue.Length > 4)
                                {
                                    Phrase phrase = new Phrase(cellValue.Substring(cellValue.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL, textColor));
                                    table.AddCell(phrase);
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
                            Phrase phrase = new Phrase(cellValue, FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL, textColor));
                            table.AddCell(phrase);
                        }
                    }
                    // Marks the first row, the titles, as the header repeated on each page the
                    // table spans. This relies on HeaderTitles filling exactly one row, that is,
                    // one title per column.
                    table.HeaderRows = 1;
                    table.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;

                    // Row cells are read by position rather than by column name, so the
                    // DataTable's column order is the print order.
                    for (int rowIndex = 0; rowIndex < Data.Report.Tables[index].Rows.Count; rowIndex++)
                    {
                        // True while the previous cell in this row drew a right border. A
                        // following boxed cell then omits its left border, so adjacent boxes share
                        // one line instead of doubling it. It starts false on each row.
                        bool hasSideBorder = false;
                        for (int cellIndex = 0; cellIndex < columns; cellIndex++)
                        {
                            // DBNull converts to an empty string and so prints as a plain empty
                            // cell.
                            string cellValue = Data.Report.Tables[index].Rows[rowIndex][cellIndex].ToString();

                            // Resets every DefaultCell setting a tag may change. The values stay
                            // on DefaultCell and would otherwise carry from one tagged cell into
                            // the next. The reset values are a thin light grey bottom rule,
                            // centred and middle-aligned text, a white fill and black text.
                            table.DefaultCell.BorderWidth = 0;
                            textColor = BaseColor.BLACK;
                            table.DefaultCell.BorderWidthRight = 0;
                            table.DefaultCell.BorderWidthLeft = 0;
                            table.DefaultCell.BorderWidthBottom = 0.4F;
                            table.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#FFFFFF");

                            // Stays null unless an m6 or m7 tag asks for a merged cell.
                            int? colspan = null;
                            if (cellValue.StartsWith("t:", StringComparison.Ordinal) && cellValue.Length >= 4)
                            {
                                string tag = cellValue.Substring(2, 2).ToLower();
                                switch (tag)
                                {
                                    case ("nb"):
                                        {
                                            // nb drops the bottom rule and ends any run of boxed
                                            // cells.
                                            table.DefaultCell.BorderWidthBottom = 0;
                                            hasSideBorder = false;
                                            break;
                                        }
                                    case ("tl"):
                                        {
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                            break;
                                        }
                                    case ("tr"):
                                        {
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                            break;
                                        }
                                    case ("tc"):
                                        {
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                            break;
                                        }
                                    case ("ab"):
                                        {
                                            // ab boxes the cell with 0.4pt side borders. For two
                                            // ab cells side by side, the first gets left and right
                                            // borders and the second only a right one, since the
                                            // first's right border already separates them.
                                            if (hasSideBorder)
                                            {
                                                table.DefaultCell.BorderWidthLeft = 0;
                                            }
                                            else
                                            {
                                                table.DefaultCell.BorderWidthLeft = 0.4F;
                                            }
                                            table.DefaultCell.BorderWidthRight = 0.4F;
                                            hasSideBorder = true;
                                            break;
                                        }
                                    case ("hl"):
                                        {
                                            // hl gives a dark grey fill and bottom rule with white
                                            // text. It also ends a run of boxed cells, so the next
                                            // ab cell draws its own left border.
                                            table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.DARK_GRAY;
                                            table.DefaultCell.BorderColorBottom = BaseColor.DARK_GRAY;
                                            textColor = BaseColor.WHITE;
                                            hasSideBorder = false;
                                            break;
                                        }
                                    case ("cr"):
                                        {
                                            // cr, co, cb and cg change only the text colour, to
                                            // red, a fixed RGB value, blue or another fixed RGB
                                            // value; the cell stays centred.
                                            textColor = BaseColor.RED;
                                            break;
                                        }
                                    case ("co"):
                                        {
                                            textColor = WebColors.GetRgbColor("#FFA500");
                                            break;
                                        }
                                    case ("cb"):
                                        {
                                            textColor = BaseColor.BLUE;
                                            break;
                                        }
                                    case ("cg"):
                                        {
                                            textColor = WebColors.GetRgbColor("#007F0E");
                                            break;
                                        }
                                    case ("lr"):
                                        {
                                            // lr combines left alignment with red text.
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                            textColor = BaseColor.RED;
                                            break;
                                        }
                                    case ("si"):
                                        {
                                            // si, s1 and s2 produce the same result: left-aligned
                                            // text on the #EAEAEA fill.
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#EAEAEA");
                                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                            break;
                                        }
                                    case ("s1"):
                                        {
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#EAEAEA");
                                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                            break;
                                        }
                                    case ("s2"):
                                        {
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#EAEAEA");
                                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                            break;
                                        }
                                    case ("s3"):
                                        {
                                            // s3 boxes the cell the same way as ab and also
                                            // left-aligns it.
                                            if (hasSideBorder)
                                            {
                                                table.DefaultCell.BorderWidthLeft = 0;
                                            }
                                            else
                                            {
                                                table.DefaultCell.BorderWidthLeft = 0.4F;
                                            }
                                            table.DefaultCell.BorderWidthRight = 0.4F;
                                            hasSideBorder = true;
                                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                            break;
                                        }
                                    case ("s4"):
                                        {
                                            // s4 boxes the cell like ab and makes the text red.
                                            if (hasSideBorder)
                                            {
                                                table.DefaultCell.BorderWidthLeft = 0;
                                            }
                                            else
                                            {
                                                table.DefaultCell.BorderWidthLeft = 0.4F;
                                            }
                                            table.DefaultCell.BorderWidthRight = 0.4F;
                                            hasSideBorder = true;
                                            textColor = BaseColor.RED;
                                            break;
                                        }
                                    case ("m6"):
                                        {
                                            // m6 and m7 both merge six columns, and m7 also makes
                                            // the text red. The merge happens only when the value
                                            // has text after the tag; "t:m6" alone gives one empty
                                            // cell.
                                            colspan = 6;
                                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                            break;
                                        }
                                    case ("m7"):
                                        {
                                            colspan = 6;
                                            textColor = BaseColor.RED;
                                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                            break;
                                        }
                                    default:
                                        {
                                            // An unknown tag keeps the reset styling, and its text
                                            // is still shown without the prefix.
                                            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                            break;
                                        }
                                }
                                try
                                {
                                    if (cellValue.Length > 4)
                                    {
                                        // Strips the prefix the same way as the header titles; the
                                        // font size comes from Data.FontSize.
                                        string cell = cellValue.Substring(cellValue.IndexOf(":", 2) + 1);
                                        if (colspan != null)
                                        {
                                            // The merged cell is built from the phrase alone
                                            // rather than from DefaultCell, so the alignment, fill
                                            // and vertical alignment set above do not reach it.
                                            // Only textColor does, and its borders are set here to
                                            // match a plain row cell.
                                            PdfPCell cellWithSpan = new PdfPCell(new Phrase(cell, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, textColor)));
                                            cellWithSpan.Colspan = colspan.Value;
                                            cellWithSpan.BorderWidthTop = 0;
                                            cellWithSpan.BorderWidthLeft = 0;
                                            cellWithSpan.BorderWidthRight = 0;
                                            cellWithSpan.BorderWidthBottom = 0.4F;
                                            cellWithSpan.BorderColorBottom = BaseColor.LIGHT_GRAY;                                            
                                            // Advances the source column to the last column of the
                                            // merged span; the loop's own increment then moves past
                                            // it. For example, a merge at column 0 means column 6
                                            // is read next. The table expects the row to fill exactly
                                            // `columns` cells, so merged rows must line up with
                                            // this.
                                            cellIndex = cellIndex + colspan.Value - 1;
                                            table.AddCell(cellWithSpan);
                                        }
                                        else
                                        {
                                            Phrase phrase = new Phrase(cell, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, textColor));
                                            table.AddCell(phrase);
                                        }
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
                                // Untagged text is shown as it is and ends any run of boxed cells.
                                Phrase phrase = new Phrase(cellValue, FontFactory.GetFont("Helvetica", Data.FontSize, Font.NORMAL, textColor));
                                table.AddCell(phrase);
                                hasSideBorder = false;
                            }
                        }                        
                    }
                    PDFDocument.Add(table);

                    // The footnote box has the banner's layout but an ivory fill, whitesmoke rules
                    // and dark grey text.
                    if(ReportDataFooters.ContainsKey(index)){
                    PdfPTable footerTable = new PdfPTable(1);
                    footerTable.DefaultCell.Padding = 15;
                    footerTable.SetWidths(new float[] { 100 });
                    footerTable.WidthPercentage = 97F;
                    footerTable.DefaultCell.BorderWidthLeft = 0;
                    footerTable.DefaultCell.BorderWidthRight = 0;
                    footerTable.DefaultCell.BorderWidthTop = 0.4F;
                    footerTable.DefaultCell.BorderWidthBottom = 0.4F;
                    footerTable.DefaultCell.BorderColorBottom = iTextSharp.text.html.WebColors.GetRgbColor("whitesmoke");
                    footerTable.DefaultCell.BorderColorTop = iTextSharp.text.html.WebColors.GetRgbColor("whitesmoke");
                    footerTable.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("ivory");
                    footerTable.AddCell(new Phrase(ReportDataFooters[index], FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL, iTextSharp.text.BaseColor.DARK_GRAY)));
                    PDFDocument.Add(footerTable);
                    }
                    // Two blank paragraphs follow each table whether or not it has a footnote.
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }

                if (ReportDataFooterTable.Report.Tables.Count > 0)
                {
                    // The closing table goes through the same AddTable path as the summary table.
                    PDFDocument.Add(AddTable(ReportDataFooterTable));
                    PDFDocument.Add(new Paragraph(" "));
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Builds the summary or closing table from the first DataTable of data. It follows the
        /// same tag scheme as the main tables, with fewer tags, 0.8pt boxed borders, fixed 6pt data
        /// text and no merged cells. The caller must make sure the DataSet holds at least one
        /// table.
        /// </summary>
        private PdfPTable AddTable(ReportData data)
        {
            int columns = data.Report.Tables[0].Columns.Count;
            PdfPTable table = new PdfPTable(columns);
            table.DefaultCell.Padding = 3;
            table.SetWidths(data.HeaderWidths);
            table.WidthPercentage = 95F;
            // Declared before the header loop, so ab header cells chain their boxes across the
            // title row the same way data cells do; it is reset at the start of each data row.
            bool hasSideBorder = false;
            foreach (string cellHeaderValue in data.HeaderTitles)
            {
                textColor = BaseColor.BLACK;
                table.DefaultCell.BorderWidth = 0;
                table.DefaultCell.BorderWidthBottom = 0.8F;
                table.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Each title must be non-null here, since it is used directly and no empty-string
                // substitution is made.
                string cellValue = cellHeaderValue;
                if (cellValue.StartsWith("t:", StringComparison.Ordinal) && cellValue.Length >= 4)
                {
                    string tag = cellValue.Substring(2, 2).ToLower();
                    switch (tag)
                    {
                        case ("tl"):
                            {
                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                break;
                            }
                        case ("tr"):
                            {
                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                break;
                            }
                        case ("tc"):
                            {
                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                break;
                            }
                        // In the header, ab also draws a 0.8pt top border, so the title gets a
                        // full box.
                        case ("ab"):
                            {
                                if (hasSideBorder)
                                {
                                    table.DefaultCell.BorderWidthLeft = 0;
                                }
                                else
                                {
                                    table.DefaultCell.BorderWidthLeft = 0.8F;
                                }
                                table.DefaultCell.BorderWidthTop = 0.8F;
                                table.DefaultCell.BorderWidthRight = 0.8F;
                                hasSideBorder = true;
                                break;
                            }
                        default: break;
                    }
                    try
                    {
                        if (cellValue.Length > 4)
                        {
                            Phrase phrase = new Phrase(cellValue.Substring(cellValue.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL, textColor));
                            table.AddCell(phrase);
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
                    Phrase phrase = new Phrase(cellValue, FontFactory.GetFont("Helvetica", 8.0F, Font.NORMAL, textColor));
                    table.AddCell(phrase);
                }
            }
            table.HeaderRows = 1;
            table.DefaultCell.BorderColor = BaseColor.LIGHT_GRAY;
            // Clears the top border an ab header cell may have left on DefaultCell, so data cells
            // start without one.
            table.DefaultCell.BorderWidthTop = 0;

            for (int rowIndex = 0; rowIndex < data.Report.Tables[0].Rows.Count; rowIndex++)
            {
                // Boxed runs never continue from one row into the next.
                hasSideBorder = false;
                for (int cellIndex = 0; cellIndex < columns; cellIndex++)
                {
                    string cellValue = data.Report.Tables[0].Rows[rowIndex][cellIndex].ToString();

                    table.DefaultCell.BorderWidth = 0;
                    textColor = BaseColor.BLACK;
                    table.DefaultCell.BorderWidthRight = 0;
                    table.DefaultCell.BorderWidthLeft = 0;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // A null background leaves the cell unfilled, unlike the white fill of the
                    // main tables.
                    table.DefaultCell.BackgroundColor = null;
                    table.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;

                    if (cellValue.StartsWith("t:", StringComparison.Ordinal) && cellValue.Length >= 4)
                    {
                        string tag = cellValue.Substring(2, 2).ToLower();
                        switch (tag)
                        {
                            case ("nb"):
                                {
                                    table.DefaultCell.BorderWidthBottom = 0;
                                    hasSideBorder = false;
                                    break;
                                }
                            case ("tl"):
                                {
                                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    break;
                                }
                            case ("tr"):
                                {
                                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                    break;
                                }
                            case ("tc"):
                                {
                                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    break;
                                }
                            case ("ab"):
                                {
                                    if (hasSideBorder)
                                    {
                                        table.DefaultCell.BorderWidthLeft = 0;
                                    }
                                    else
                                    {
                                        table.DefaultCell.BorderWidthLeft = 0.8F;
                                    }
                                    table.DefaultCell.BorderWidthRight = 0.8F;
                                    hasSideBorder = true;
                                    break;
                                }
                            case ("hl"):
                                {
                                    table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.DARK_GRAY;
                                    table.DefaultCell.BorderColorBottom = BaseColor.DARK_GRAY;
                                    textColor = BaseColor.WHITE;
                                    hasSideBorder = false;
                                    break;
                                }
                            case ("cr"):
                                {
                                    textColor = BaseColor.RED;
                                    break;
                                }
                            case ("co"):
                                {
                                    textColor = WebColors.GetRgbColor("#FFA500");
                                    break;
                                }
                            case ("cb"):
                                {
                                    textColor = BaseColor.BLUE;
                                    break;
                                }
                            case ("cg"):
                                {
                                    textColor = WebColors.GetRgbColor("#007F0E");
                                    break;
                                }
                            default: break;
                        }
                        try
                        {
                            if (cellValue.Length > 4)
                            {
                                // Data text here is always 6pt, whatever data.FontSize holds.
                                Phrase phrase = new Phrase(cellValue.Substring(cellValue.IndexOf(":", 2) + 1), FontFactory.GetFont("Helvetica", 6, Font.NORMAL, textColor));
                                table.AddCell(phrase);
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
                        Phrase phrase = new Phrase(cellValue, FontFactory.GetFont("Helvetica", 6, Font.NORMAL, textColor));
                        table.AddCell(phrase);
                        hasSideBorder = false;
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Creates an empty DataTable with one string column per entry in Data.HeaderTitles, named
        /// by position, so three titles give columns "0", "1" and "2". The caller fills its rows
        /// and adds it to Data.Report, so the widths and titles line up with it. HeaderTitles must
        /// be set first.
        /// </summary>
        public DataTable CreateTableColumns()
        {
            DataTable table = new DataTable();

            for (int columnIndex = 0; columnIndex != Data.HeaderTitles.Length; columnIndex++)
            {
                table.Columns.Add(columnIndex.ToString());
            }

            return table;
        }

        /// <summary>
        /// Works like CreateTableColumns, but sizes the table from the given ReportData's
        /// HeaderTitles, for building the summary or closing table.
        /// </summary>
        public DataTable CreateHeaderTableColumns(ReportData dataTable)
        {
            DataTable table = new DataTable();

            for (int columnIndex = 0; columnIndex != dataTable.HeaderTitles.Length; columnIndex++)
            {
                table.Columns.Add(columnIndex.ToString());
            }

            return table;
        }
        
        /// <summary>
        /// Page-event handler attached in the constructor. The writer calls it as each page of the
        /// report starts and ends, so header and footer drawing runs once per page.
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
