/*
 * Produces report output as PDF, plain text or printable HTML, either by building iTextSharp
 * tables and page decorations directly or by running Crystal Reports templates against SQL Server
 * and post-processing what they export. Static settings such as fonts, sizes, title, footer text
 * and the two connection strings are shared process-wide, while the instance font fields copy
 * those settings when an instance is constructed. A Crystal path loads a template, points its
 * tables at the main or store database through ApplyConnectionInfo, applies overrides through
 * ProcessFormulaValues, fills named parameters, exports, and may stamp a print script into the
 * PDF. The multi-invoice path exports one file per invoice and ticket into a per-call folder and
 * joins them with PdfCopy. Defining DEBUG here keeps the Debug.Write and Debug.WriteLine output
 * compiled into this file in every build configuration.
 */
#define DEBUG
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web.Configuration;
using CrystalDecisions.CrystalReports.Engine;
using Table = CrystalDecisions.CrystalReports.Engine.Table;
using CrystalDecisions.Shared;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using System.Xml;
using System.Xml.Serialization;
using System.Configuration;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using Zalronia.Core;
using Zalronia.DataBase;
using LanbeZo.Helpers;

namespace Zalronia.Reporting
{
    public class PDFBase
    {
        /// <summary>
        /// Pdf is an alias with the same value as PDF (2), so the members after it carry on from
        /// there: A5landscape is 3, Direct 4, and so on up to WordForWindows at 14. In this class
        /// only Print changes behaviour: CrystalInvoicePdf and CrystalGenericLongIdReport add the
        /// print script only when they are given FormatType.Print.
        /// </summary>
        public enum FormatType
        {
            Print,
            Email,
            PDF,
            Pdf = PDF,
            A5landscape,
            Direct,
            DualPage,
            Letter,
            None,
            Normal,
            Plain,
            Screen,
            Staff,
            Web,
            WebPrint,
            WordForWindows
        }

        #region Address Settings

        /// <summary>
        /// Static, so one value is shared by every report rendered in the process; RenderHeader
        /// reads it at the moment it draws, and a value set for one report is seen by any other
        /// report rendered at the same time.
        /// </summary>
        public static String ReportTitle { get; set; }
        public static String ReportDescription { get; set; }

        #endregion

        /// <summary>
        /// Read once, when the type is first used, from the connection string entry named Zalronia,
        /// and used as the main database by CrystalInvoicePdf, CrystalGetReportDocument and
        /// CrystalGenerateTicketHtml. If the entry is absent the indexer yields null, ToString
        /// throws, and the whole type then fails to initialize with a TypeInitializationException.
        /// </summary>
        static String Zalronia5ConnectionString = ConfigurationManager.ConnectionStrings["Zalronia"].ToString();
        /// <summary>
        /// Starts as null and is filled lazily by the first of CrystalInvoicePdf,
        /// CrystalGetReportDocument or CrystalGenerateTicketHtml, which load the setting
        /// appservicezalroniastoreconn through the data context. After that the cached value is
        /// reused for the life of the process, so a changed setting is not picked up until restart;
        /// a null result from the loader leaves it null and the load is tried again on the next
        /// call.
        /// </summary>
        static String Zalronia5StoreConnectionString = null;



        #region Page Header Settings
        /// <summary>
        /// Point size of the title that RenderHeader draws; the value is read on each RenderHeader
        /// call, so a change takes effect on the next page header.
        /// </summary>
        private static int _reportTitleFontSize = 12;
        public static int ReportTitleFontSize
        {
            get { return _reportTitleFontSize; }
            set { _reportTitleFontSize = value; }
        }

        /// <summary>
        /// Holds a picture location together with its size and placement; a new instance starts at
        /// 278 by 50, placed 10 from the top and 0 from the left. The PDFBase constructor replaces
        /// both static HeaderImage properties with fresh instances holding these defaults.
        /// </summary>
        public class HeaderImage
        {
            public String Url { get; set; }

            private int _width = 278;
            private int _height = 50;
            private int _top = 10;
            private int _left = 0;

            public int Width
            {
                get { return _width; }
                set { _width = value; }
            }
            public int Height
            {
                get { return _height; }
                set { _height = value; }
            }
            public int Top
            {
                get { return _top; }
                set { _top = value; }
            }
            public int Left
            {
                get { return _left; }
                set { _left = value; }
            }
        }
        #endregion

        #region Standard Content Settings

        /// <summary>
        /// Default 8. The instance fonts read it at construction, so TableHeaderFont and ue are 8
        /// and TableUltraHeaderFont, a static font built once, is 8 + 2 = 10.
        /// </summary>
        private static int _tableHeaderFontSize = 8;
        public static int TableHeaderFontSize
        {
            get { return _tableHeaderFontSize; }
            set { _tableHeaderFontSize = value; }
        }


        /// <summary>
        /// Default 7, and most fonts in this class are sized from it: with the default, the smaller
        /// fonts are 6, normal is 8 and the Larger and MediumBold fonts are 9.
        /// </summary>
        private static int _tableContentFontSize = 7;
        public static int TableContentFontSize
        {
            get { return _tableContentFontSize; }
            set { _tableContentFontSize = value; }
        }

        /// <summary>
        /// Default 5, used by FooterContentFont and, plus one, by the two FooterContentFontMedium
        /// fonts (6). RenderFooter does not read it; it writes its text at a fixed size of 7.
        /// </summary>
        private static int _footerContentFontSize = 5;
        public static int FooterContentFontSize
        {
            get { return _footerContentFontSize; }
            set { _footerContentFontSize = value; }
        }

        /// <summary>
        /// Colour for nearly all fonts built here; only TableContentFontBoldWhite and
        /// FooterContentFontMediumWhite use white instead.
        /// </summary>
        private static BaseColor _tableFontColour = BaseColor.BLACK;
        public static BaseColor TableFontColour
        {
            get { return _tableFontColour; }
            set { _tableFontColour = value; }
        }

        /// <summary>
        /// Font names are handed to FontFactory.GetFont; the defaults are names of fonts built into
        /// iTextSharp, so no font file is needed for them.
        /// </summary>
        private static String _standardFont = "Helvetica";
        public static String StandardFont
        {
            get { return _standardFont; }
            set { _standardFont = value; }
        }


        /// <summary>
        /// Read-only lower-case alias that returns the same backing field as StandardFont.
        /// </summary>
        public static String standardFont
        {
            get { return _standardFont; }
        }

        private static String _boldFont = "Helvetica-Bold";
        public static String BoldFont
        {
            get { return _boldFont; }
            set { _boldFont = value; }
        }

        private static String _monospacedFont = "Courier";
        public static String MonospacedFont
        {
            get { return _monospacedFont; }
            set { _monospacedFont = value; }
        }

        /// <summary>
        /// Style flags passed to FontFactory.GetFont; 0 is iTextSharp's normal style. The bold
        /// fonts take their weight from the Helvetica-Bold font name, which is why BoldFontStyle
        /// can stay 0 and bold text still appears.
        /// </summary>
        private static int _standardFontStyle = 0;
        public static int StandardFontStyle
        {
            get { return _standardFontStyle; }
            set { _standardFontStyle = value; }
        }

        private static int _boldFontStyle = 0;
        public static int BoldFontStyle
        {
            get { return _boldFontStyle; }
            set { _boldFontStyle = value; }
        }

        private static int _monospacedFontStyle = 0;
        public static int MonospacedFontStyle
        {
            get { return _monospacedFontStyle; }
            set { _monospacedFontStyle = value; }
        }
        #endregion

        public enum AddressPosition
        {
            Left,
            Right
        }
        
        /// <summary>
        /// Only two distinct values exist: Arrears is 1, and every other name is an alias of
        /// ContractAdvance with value 0, so a comparison cannot tell, for example, Monthly from
        /// Service or Standard.
        /// </summary>
        public enum InvoiceType
        {
            ContractAdvance,
            Arrears,
            Account = ContractAdvance,
            Advance = ContractAdvance,
            Almeren = ContractAdvance,
            Contract = ContractAdvance,
            ContractRegular = ContractAdvance,
            Duplicate = ContractAdvance,
            Monthly = ContractAdvance,
            Service = ContractAdvance,
            Standard = ContractAdvance,
            StatementOfAccounts = ContractAdvance
        }

        /// <summary>
        /// Values of PDFInvoiceItem.ItemGroupType for arrears invoices.
        /// </summary>
        public static class ArrearsGroupType
        {
            public const char Consolidated = 'C';
        }
        public enum InvoiceTitlePosition
        {
            Top,
            Right,
            Left
        }
        public enum OrientationType
        {
            Portrait,
            Landscape
        }

        public class Address
        {
            public String Code { get; set; }
            public String Name { get; set; }
            public String Address1 { get; set; }
            public String Address2 { get; set; }
            public String Address3 { get; set; }
            public String Address4 { get; set; }
            public String Address5 { get; set; }
            public String Postcode { get; set; }
            public String SicCode { get; set; }
            public String SicCodeDesc { get; set; }

        }

        public class Supplier
        {
            public String Name { get; set; }
            public String Address1 { get; set; }
            public String Address2 { get; set; }
            public String Address3 { get; set; }
            public String Town { get; set; }
            public String County { get; set; }
            public String Postcode { get; set; }

            public String WML { get; set; }
            public String WCID { get; set; }
            public String WCIDExpiry { get; set; }
            public String WCIDIssuedBy { get; set; }

        }



        private static OrientationType _orientation = OrientationType.Portrait;
        public static OrientationType Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        public int MaxItemCount { get; set; }

        /// <summary>
        /// The year is taken once, when the type is initialized, so a long-running process keeps
        /// the year it started with until the property is set again. RenderFooter writes this text
        /// at the foot of a page.
        /// </summary>
        private static String _copyRightText = "Copyright " + DateTime.Now.Year + " - Contoso Labs All rights reserved.";
        public static String CopyRightText
        {
            get { return _copyRightText; }
            set { _copyRightText = value; }
        }

        /// <summary>
        /// RenderFooter passes this to the Uri constructor to build the footer link, so it has to
        /// be an absolute URI; a relative or malformed value makes that constructor throw
        /// UriFormatException while the footer is being drawn.
        /// </summary>
        private static String _copyRightUrl = "http://www.contoso-labs.example";
        public static String CopyRightUrl
        {
            get { return _copyRightUrl; }
            set { _copyRightUrl = value; }
        }

        public Image ReportGraph { get; set; }

        public MemoryStream DocumentMemoryStream { get; set; }

        internal Document PDFDocument { get; set; }

        private static bool _showPageNumbers = true;
        public static bool ShowPageNumbers
        {
            get { return _showPageNumbers; }
            set { _showPageNumbers = value; }
        }

        private static bool _showPageFooter = true;
        public static bool ShowPageFooter
        {
            get { return _showPageFooter; }
            set { _showPageFooter = value; }
        }

        public static String Domain { get; set; }

        public static HeaderImage ReportClientImage { get; set; }

        public static HeaderImage ReportInternalLogo { get; set; }

        #region constructor

        /// <summary>
        /// Each new instance replaces the two static header images, so settings made on
        /// ReportInternalLogo or ReportClientImage before another PDFBase is constructed anywhere
        /// in the process are lost; configure them after construction.
        /// </summary>
        public PDFBase()
        {
            //Creates an instance of the header image class for Logo and Client Image
            ReportInternalLogo = new HeaderImage();
            ReportClientImage = new HeaderImage();
        }
        #endregion

        /// <summary>
        /// Read only by CrystalGeneratePdf: when false, the returned stream is rewound to position
        /// 0 so it can be read straight away. The static Crystal methods take a closeStr argument
        /// instead of this property.
        /// </summary>
        private bool _closeStream = true;
        public bool CloseStream
        {
            get
            {
                return _closeStream;
            }
            set
            {
                _closeStream = value;
            }
        }

        public static PDFBase.FormatType PageFormatType { get; set; }

        private static bool _attachTickets = false;
        public static bool AttachTickets
        {
            get { return _attachTickets; }
            set { _attachTickets = value; }
        }

        private static bool _attachTicketsGlobal = false;
        public static bool AttachTicketsGlobal
        {
            get { return _attachTicketsGlobal; }
            set { _attachTicketsGlobal = value; }
        }

        public string CompanyName { get; set; }

        #region Pdf

        /// <summary>
        /// Single full-width column with padding 15 and a 1-point light grey border on each cell,
        /// giving a framed box; SetWidths with one entry hands that column the whole table width.
        /// </summary>
        internal PdfPTable CreateTable()
        {
            var table = new PdfPTable(1);

            table.DefaultCell.Padding = 15;
            table.SetWidths(new[] { 100f });
            table.WidthPercentage = 100;
            table.DefaultCell.BorderWidth = 1;
            table.DefaultCell.BorderColor = WebColors.GetRgbColor("lightgrey");

            return table;
        }

        /// <summary>
        /// Drops a trailing ".000" or ".00", so "12.000" prints as "12"; "12.500" and "12.005"
        /// are left as they are.
        /// </summary>
        internal static string TrimZeroFraction(string value)
        {
            // A null value throws from EndsWith. Only these two suffixes are tested, so "12.0",
            // "12.0000" and "12,00" come back unchanged, while "7.00" becomes "7".
            if (value.EndsWith(".000"))
                return value.Substring(0, value.Length - 4);
            if (value.EndsWith(".00"))
                return value.Substring(0, value.Length - 3);
            return value;
        }

        /// <summary>
        /// The entries in columns are relative widths and their count sets the number of columns: {
        /// 30f, 70f } gives two columns taking 30% and 70% of the full page-width table. The string
        /// "none" acts as a marker for white borders; any other value goes to
        /// WebColors.GetRgbColor, which accepts colour names such as "gray" as well as "#rrggbb"
        /// values.
        /// </summary>
        internal static PdfPTable CreateTable(float[] columns, float padding, float borderWidth = 0, string borderColor = "none")
        {
            var table = new PdfPTable(columns.Count());

            table.DefaultCell.Padding = padding;
            table.SetWidths(columns);
            table.WidthPercentage = 100;
            table.DefaultCell.BorderWidth = borderWidth;

            if (borderColor != "none")
            {
                table.DefaultCell.BorderColor = WebColors.GetRgbColor(borderColor);
            }
            else
            {
                table.DefaultCell.BorderColor = WebColors.GetRgbColor("white");
            }

            return table;
        }

        /// <summary>
        /// Borderless cell spanning colspan columns, with the bottom padding given in points; it is
        /// returned unattached, so the caller adds it to a table row that still has that many
        /// columns free.
        /// </summary>
        internal PdfPCell CreateMergedCell(String text, Font _font, int colspan, int paddingBottom)
        {
            var cell = new PdfPCell(new Phrase(text, _font));
            cell.Colspan = colspan;
            cell.PaddingBottom = paddingBottom;
            cell.BorderWidth = 0;
            return cell;
        }

        /// <summary>
        /// The script waits 200 ms through app.setTimeOut before printing, so the document can
        /// finish opening first. printInteraction is pasted in as the name of a
        /// pp.constants.interactionLevel member, so it must be an exact constant name or the script
        /// fails in the viewer.
        /// </summary>
        internal void SetupPrint(String printInteraction, PdfWriter pdfWrite)
        {
            String js = "var res = app.setTimeOut('var pp = this.getPrintParams();pp.interactive = pp.constants.interactionLevel." + printInteraction + ";this.print(pp);', 200);";
            PdfAction pdfAct = PdfAction.JavaScript(js, pdfWrite);
            // AddJavaScript registers the script at document level, so it runs when a viewer opens
            // the file; it has to be called before the writer's document is closed.
            pdfWrite.AddJavaScript(pdfAct);
        }

        /// <summary>
        /// These instance fonts are built by field initializers each time a PDFBase is constructed,
        /// from the static settings as they stand at that moment, so settings changed afterwards do
        /// not reach an existing instance. With the defaults, TableSmallFont is Helvetica 6,
        /// TableContentFontBold is Helvetica-Bold 7 and TableContentFontBoldLarger is
        /// Helvetica-Bold 9.
        /// </summary>
        protected Font TableHeaderFont = FontFactory.GetFont(BoldFont, TableHeaderFontSize, StandardFontStyle, TableFontColour);
        protected Font TableSmallFont = FontFactory.GetFont(StandardFont, TableContentFontSize - 1, StandardFontStyle, TableFontColour);
        protected Font TableSmallFontBold = FontFactory.GetFont(BoldFont, TableContentFontSize - 1, StandardFontStyle, TableFontColour);
        protected Font TableContentFontNormal = FontFactory.GetFont(StandardFont, TableContentFontSize, StandardFontStyle, TableFontColour);
        protected Font TableContentFont = FontFactory.GetFont(StandardFont, TableContentFontSize, StandardFontStyle, TableFontColour);
        protected Font TableContentFontBold = FontFactory.GetFont(BoldFont, TableContentFontSize, BoldFontStyle, TableFontColour);
        protected Font TableContentFontBoldLarger = FontFactory.GetFont(BoldFont, TableContentFontSize + 2, BoldFontStyle, TableFontColour);
        protected Font TableContentFontBoldSmall = FontFactory.GetFont(BoldFont, TableContentFontSize, BoldFontStyle, TableFontColour);
        protected Font TableContentFontBoldWhite = FontFactory.GetFont(BoldFont, TableContentFontSize, BoldFontStyle, BaseColor.WHITE);
        protected Font TableContentMonospacedFont = FontFactory.GetFont(MonospacedFont, TableContentFontSize, MonospacedFontStyle, TableFontColour);
        protected Font FooterContentFont = FontFactory.GetFont(StandardFont, FooterContentFontSize, StandardFontStyle, TableFontColour);
        protected Font TableContentFontMediumBold = FontFactory.GetFont(BoldFont, TableContentFontSize + 2, BoldFontStyle, TableFontColour);
        protected Font TableContentFontLarger = FontFactory.GetFont(StandardFont, TableContentFontSize + 2, StandardFontStyle, TableFontColour);
        protected Font FooterContentFontMedium = FontFactory.GetFont(StandardFont, FooterContentFontSize + 1, StandardFontStyle, TableFontColour);
        protected Font FooterContentFontMediumWhite = FontFactory.GetFont(StandardFont, FooterContentFontSize + 1, StandardFontStyle, BaseColor.WHITE);
        protected Font normal = FontFactory.GetFont(StandardFont, TableContentFontSize + 1, StandardFontStyle, TableFontColour);
        protected Font ue = FontFactory.GetFont(BoldFont, TableHeaderFontSize, StandardFontStyle, TableFontColour);
        protected Font uf = FontFactory.GetFont(StandardFont, TableContentFontSize - 1, StandardFontStyle, TableFontColour);
        protected Font ug = FontFactory.GetFont(StandardFont, TableContentFontSize, StandardFontStyle, TableFontColour);
        protected Font uh = FontFactory.GetFont(BoldFont, TableContentFontSize, BoldFontStyle, TableFontColour);

        /// <summary>
        /// These static fonts are built when the type is initialized, which happens before any
        /// static setter can run, so they are made from the default settings: Helvetica or
        /// Helvetica-Bold at 7 in black, TableRowFontSmaller at 6 and TableUltraHeaderFont at 10.
        /// They can be changed only by assigning new Font objects to them.
        /// </summary>
        public static Font ContentFont = FontFactory.GetFont(StandardFont, TableContentFontSize, StandardFontStyle, TableFontColour);
        public static Font ContentFontBold = FontFactory.GetFont(BoldFont, TableContentFontSize, BoldFontStyle, TableFontColour);
        public static Font TableRowFont = FontFactory.GetFont(StandardFont, TableContentFontSize, StandardFontStyle, TableFontColour);
        public static Font TableRowFontSmaller = FontFactory.GetFont(StandardFont, TableContentFontSize - 1, StandardFontStyle, TableFontColour);
        public static Font TableUltraHeaderFont = FontFactory.GetFont(BoldFont, TableHeaderFontSize + 2, BoldFontStyle, TableFontColour);

        // Tables
        public PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth, Font fontHead, Font fontValue)
        {
            PdfPTable keyValueTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            keyValueTable.DefaultCell.SetLeading(0, 1.5f);
            // Narrows the table from the 100% that CreateTable sets, leaving a 1% margin on each
            // side.
            keyValueTable.WidthPercentage = 98f;
            keyValueTable.SetWidths(new[] { keyWidth, valueWidth });
            keyValueTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            keyValueTable.AddCell(new Phrase(key, fontHead));
            keyValueTable.AddCell(new Phrase(value, fontValue));
            return keyValueTable;
        }

        /// <summary>
        /// Same key-value row, but only the bottom border is kept, drawn in gray at borderWidth, so
        /// each pair sits on a thin rule; the extra 5 points of bottom padding keep the text off
        /// that rule.
        /// </summary>
        public PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth, Font fontHead, Font fontValue, float borderWidth)
        {
            PdfPTable keyValueTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, borderWidth, "gray");
            keyValueTable.DefaultCell.SetLeading(0, 1.5f);
            keyValueTable.DefaultCell.BorderWidthLeft = 0;
            keyValueTable.DefaultCell.BorderWidthRight = 0;
            keyValueTable.DefaultCell.BorderWidthTop = 0;
            keyValueTable.DefaultCell.PaddingBottom = 5f;
            keyValueTable.WidthPercentage = 98f;
            keyValueTable.SetWidths(new[] { keyWidth, valueWidth });
            keyValueTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            keyValueTable.AddCell(new Phrase(key, fontHead));
            keyValueTable.AddCell(new Phrase(value, fontValue));
            return keyValueTable;
        }

        /// <summary>
        /// One-cell, borderless table at 98% width, so a line of text lines up with rows made by
        /// AddKeyValue.
        /// </summary>
        public PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable TextForValue = CreateTable(new float[] { 100f }, 2, 0f, "none");
            TextForValue.WidthPercentage = 98f;
            TextForValue.SetWidths(new[] { 100f });
            TextForValue.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            TextForValue.AddCell(new Phrase(value, font));
            return TextForValue;
        }

        #endregion

        /// <summary>
        /// An empty or null url returns null without any attempt to load. Otherwise the url has to
        /// be absolute, since new Uri throws on a relative one; the image is fetched through
        /// Image.GetInstance and scaled to 50% on both axes, so a picture 400 wide appears 200
        /// wide. Any failure is logged with its message and stack trace and gives null, so callers
        /// must check the result.
        /// </summary>
        public Image TransalateImageUrlToImage(String url)
        {
            try
            {
                if (!string.IsNullOrEmpty(url))
                {
                    Image observationImage = Image.GetInstance(new Uri(url));
                    if (observationImage != null) observationImage.ScalePercent(50, 50);

                    return observationImage;

                }
                return null;
            }
            catch (Exception c)
            {
                LogHelper.LogEventTo4Net(String.Format("Error loading image {0} Stack {1}", c.Message, c.StackTrace));
                return null;

            }
        }

        /// <summary>
        /// Same loading as the overload above, but with the caller's percentages, for example 25
        /// and 25 for a quarter size; failures are swallowed without logging and return null.
        /// </summary>
        public Image TransalateImageUrlToImage(String url, int scaleX, int scaleY)
        {
            try
            {
                if (!string.IsNullOrEmpty(url))
                {
                    var observationImage = Image.GetInstance(new Uri(url));
                    if (observationImage != null) observationImage.ScalePercent(scaleX, scaleY);
                    return observationImage;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }


        #region Crystal Helpers

        #region Public Methods

        /// <summary>
        /// Draws a page header at fixed positions on the writer's direct content, so it does not
        /// move the document's text flow: the title in black Helvetica at ReportTitleFontSize, then
        /// a grey rule. TotalWidth has to be set before WriteSelectedRows can place a table
        /// absolutely; on an A4 page 595 points wide it becomes 575, matching the 10-point margins
        /// on both sides.
        /// </summary>
        public static void RenderHeader(Document document, PdfWriter pdfWrite)
        {
            var table = new PdfPTable(1);
            table.DefaultCell.Padding = 5;
            table.DefaultCell.PaddingTop = 2;
            table.SetWidths(new[] { 100f });
            table.WidthPercentage = 100;
            table.TotalWidth = document.PageSize.Width - 20;
            table.DefaultCell.BorderWidth = 0;

            table.AddCell(new Phrase(ReportTitle, FontFactory.GetFont(FontFactory.HELVETICA, ReportTitleFontSize, iTextSharp.text.Font.NORMAL, WebColors.GetRgbColor("#000000"))));

            // Rows 0 up to 1 means only the first row, with its top-left corner 10 points from the
            // left edge and 5 below the top of the page.
            table.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 5, pdfWrite.DirectContent);

            //Add the underline below
            Rectangle rectangle = new Rectangle(10, document.PageSize.Top - 25, document.PageSize.Right - 10, document.PageSize.Top - 26);
            // The rectangle is 1 point tall and runs from x 10 to 10 short of the right edge, 25
            // to 26 points below the top, so filling it draws a thin grey line under the title.
            rectangle.BackgroundColor = BaseColor.LIGHT_GRAY;
            document.Add(rectangle);

            document.Add(new Paragraph("\n"));   // added \n because this helps when importing the pdf in an excel sheet, so that the header is not imported in the excel
        }

        public static void RenderFooter(Document document, PdfWriter writer)
        {
            #region Date Footer

            //        // Add entry date into footer..........        
            PdfContentByte cb2 = writer.DirectContent;
            cb2.BeginText();

            // The date is the server's current date formatted with the current culture's short
            // date pattern, so its form changes with the thread culture.
            cb2.SetTextMatrix(20, 10);
            // The CP1252 encoding and the false embed flag use the built-in Helvetica metrics, so
            // no font file is needed; the same BaseFont is reused for the other two text blocks.
            BaseFont bf2 = BaseFont.CreateFont(FontFactory.HELVETICA, BaseFont.CP1252, false);
            cb2.SetFontAndSize(bf2, 7); ;

            cb2.ShowText("Created : " + DateTime.Now.ToShortDateString());

            cb2.EndText();

            #endregion

            #region Page Footer
            PdfContentByte cb = writer.DirectContent;
            cb.BeginText();

            // The page number starts 60 points from the right edge, at x 535 on a 595-point-wide
            // A4 page.
            cb.SetTextMatrix(document.PageSize.Width - 60, 10);
            cb.SetFontAndSize(bf2, 7);

            var page = writer.PageNumber;
            cb.ShowText("Page : " + writer.PageNumber.ToString());

            cb.EndText();

            #endregion

            #region Copyright

            PdfContentByte cb3 = writer.DirectContent;
            cb3.BeginText();

            cb3.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
            cb3.SetFontAndSize(bf2, 7);

            cb3.ShowText(CopyRightText);
            cb3.EndText();
            PdfAction action = new PdfAction(new Uri(CopyRightUrl));

            cb3.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

            // A 1-point grey rule between y 24 and 25, just above the footer text, spanning the
            // page less 10 points on each side.
            Rectangle rectangle = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
            rectangle.BackgroundColor = BaseColor.LIGHT_GRAY;
            document.Add(rectangle);

            #endregion

        }

        #region Invoice CrystalPdf

        public static System.IO.MemoryStream CrystalInvoicePdf(List<long> invoiceIdList, CompanyInformation sender, String printInteraction, String invoiceReportName, String ticketReportName, bool closeStr, FormatType pm, Dictionary<string, string> dict, string companyCode, ZalroniaDataContext dc)
        {

            if (Zalronia5StoreConnectionString == null)
            {
                Zalronia5StoreConnectionString = SettingsHelper.LoadSetting("appservicezalroniastoreconn", dc);
            }

            using (ReportDocument rep = new ReportDocument())
            {
                try
                {
                    // A template that cannot be loaded is logged with its message, source and
                    // stack trace, and the exception is then passed on to the caller.
                    rep.Load(invoiceReportName);
                }
                catch (Exception e)
                {
                    LogHelper.LogEventTo4Net("CRYSTAL ex " + e.Message + e.Source + e.StackTrace);
                    throw e;
                }

                // The Crystal log-on details are taken from the parsed connection string; with
                // integrated security the user id and password in it are empty, and Crystal signs
                // in with the process's Windows account.
                SqlConnectionStringBuilder conBuilder = new SqlConnectionStringBuilder(Zalronia5ConnectionString);
                ConnectionInfo crConnectionInfo = new ConnectionInfo
                {
                    ServerName = conBuilder.DataSource,
                    DatabaseName = conBuilder.InitialCatalog,
                    IntegratedSecurity = conBuilder.IntegratedSecurity,
                    UserID = conBuilder.UserID,
                    Password = conBuilder.Password,

                };
                SqlConnectionStringBuilder conStoreBuilder = new SqlConnectionStringBuilder(Zalronia5StoreConnectionString);
                ConnectionInfo crStoreConnectionInfo = new ConnectionInfo
                {
                    ServerName = conStoreBuilder.DataSource,
                    DatabaseName = conStoreBuilder.InitialCatalog,
                    IntegratedSecurity = conStoreBuilder.IntegratedSecurity,
                    UserID = conStoreBuilder.UserID,
                    Password = conStoreBuilder.Password,
                };

                // The ids are joined with commas and no spaces, so [101, 102, 103] becomes
                // "101,102,103" and an empty list gives "". The joined text is passed as a single
                // discrete value.
                StringBuilder sbStr = new StringBuilder();
                bool isFirst2 = true;
                foreach (var c in invoiceIdList)
                {
                    if (!isFirst2)
                    {
                        sbStr.Append("," + c);
                    }
                    else
                    {
                        sbStr.Append(c);
                        isFirst2 = false;
                    }

                }

                // The setting is read on each call; CastAsBool is given false as the value to use
                // when it does not apply.
                bool forceOLEDBADODriverConversion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), false);
                // Connection details are applied before any parameter values are set.
                ApplyConnectionInfo(crConnectionInfo, rep, crStoreConnectionInfo, forceOLEDBADODriverConversion);
                ProcessFormulaValues(rep, dict);

                ParameterDiscreteValue idstrval = new ParameterDiscreteValue();
                idstrval.Value = sbStr.ToString();

                // Names are matched exactly and with case, so only @InvoiceIdList and @CompanyCode
                // receive values here; every other parameter of the template keeps whatever it
                // already has.
                foreach (ParameterField param in rep.ParameterFields)
                {
                    var name = param.Name;

                    switch (name)
                    {
                        case "@InvoiceIdList":
                            param.CurrentValues.Add(idstrval);
                            break;
                        case "@CompanyCode":
                            param.CurrentValues.Add(companyCode);
                            break;
                    }

                }

                // The export runs the report's queries with the values set above; the whole result
                // is copied into a byte array so it can be wrapped or stamped below.
                using (Stream dataStream = rep.ExportToStream(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat))
                {
                    byte[] reportBytes = new byte[dataStream.Length];
                    dataStream.Read(reportBytes, 0, reportBytes.Length);

                    #region Handle PrintInteraction

                    MemoryStream finalData = null;
                    // The print script is added only in Print format, and inside
                    // CrystalAddPrintIterationToPdf only when printInteraction is not empty; every
                    // other format returns the exported bytes unchanged.
                    if (pm == PDFBase.FormatType.Print)
                    {
                        finalData = CrystalAddPrintIterationToPdf(printInteraction, reportBytes);
                    }
                    else
                    {
                        finalData = new MemoryStream(reportBytes);
                    }
                    #endregion

                    // With closeStr false the stream is rewound for reading; setting Position on a
                    // MemoryStream that is already closed throws, which the empty catch absorbs.
                    // With closeStr true the stream is closed before it is returned, and a closed
                    // MemoryStream can still give its bytes through ToArray.
                    if (!closeStr)
                    {
                        try
                        {
                            finalData.Position = 0;
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                    {
                        finalData.Close();
                    }

                    return finalData;
                }
            }
        }

        /// <summary>
        /// Exports each invoice, and when a ticket template loads also that invoice's tickets, as
        /// separate PDF files in a per-call folder, joins them in order into one document,
        /// optionally stamps a print script, deletes the folder and returns the result. Both
        /// templates are released in the finally block whatever the outcome. The Stopwatch lines
        /// collect timings that are written to debug output at the end.
        /// </summary>
        public System.IO.MemoryStream CrystalInvoicePdfMultiCall<T>(IEnumerable<T> data,
            CompanyInformation sender,
            String printInteraction,
            string conString,
            String invoiceReportName,
            String ticketReportName,
            string conStringStore,
            Dictionary<string, string> dict,
            bool forceOLEDBADODriverConversion)
        {
            //For logging process timings
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            StringBuilder profileTimings = new StringBuilder();
            profileTimings.AppendLine("starting " + stopwatch.ElapsedMilliseconds.ToString());
            ReportDocument rep = new ReportDocument();
            ReportDocument repTickets = null;
            try
            {
            // A failure to load the invoice template is not caught here; it propagates after the
            // finally block has released the report.
            rep.Load(invoiceReportName);
            ProcessFormulaValues(rep, dict);

            profileTimings.AppendLine("opened and loaded " + invoiceReportName + " " + stopwatch.ElapsedMilliseconds.ToString());

            bool doingTickets = false;
            repTickets = new ReportDocument();
            // The ticket template is optional: any failure while loading it or applying formulas
            // is ignored, doingTickets stays false, and only invoices are exported.
            try
            {
                repTickets.Load(ticketReportName);
                ProcessFormulaValues(repTickets, dict);
                doingTickets = true;

                profileTimings.AppendLine("opened and loaded " + ticketReportName + " " + stopwatch.ElapsedMilliseconds.ToString());
            }
            catch (Exception)
            {
            }


            // Unlike CrystalInvoicePdf, both connection strings come from the caller, not from the
            // static fields.
            SqlConnectionStringBuilder conBuilder = new SqlConnectionStringBuilder(conString);
            ConnectionInfo crConnectionInfo = new ConnectionInfo
            {
                ServerName = conBuilder.DataSource,
                DatabaseName = conBuilder.InitialCatalog,
                IntegratedSecurity = conBuilder.IntegratedSecurity,
                UserID = conBuilder.UserID,
                Password = conBuilder.Password,

            };
            SqlConnectionStringBuilder conStoreBuilder = new SqlConnectionStringBuilder(conStringStore);
            ConnectionInfo crStoreConnectionInfo = new ConnectionInfo
            {
                ServerName = conStoreBuilder.DataSource,
                DatabaseName = conStoreBuilder.InitialCatalog,
                IntegratedSecurity = conStoreBuilder.IntegratedSecurity,
                UserID = conStoreBuilder.UserID,
                Password = conStoreBuilder.Password,
            };

            profileTimings.AppendLine("built connection " + stopwatch.ElapsedMilliseconds.ToString());

            List<long> invoiceIdList = new List<long>();
            // data has to be a List of PDFInvoiceItem; any other sequence makes the as-cast give
            // null, and the foreach below then throws NullReferenceException.
            var items = (IList) data as List<Zalronia.Reporting.Finance.Invoice.PDFInvoiceBase.PDFInvoiceItem>;

            profileTimings.AppendLine("got item list " + stopwatch.ElapsedMilliseconds.ToString());

            rep = ApplyConnectionInfo(crConnectionInfo, rep, crStoreConnectionInfo, forceOLEDBADODriverConversion);
            if(doingTickets)
                repTickets = ApplyConnectionInfo(crConnectionInfo, repTickets, crStoreConnectionInfo, forceOLEDBADODriverConversion);

            profileTimings.AppendLine("Applied connection info to reports " + stopwatch.ElapsedMilliseconds.ToString());

            // Each call creates its own folder named by a new Guid under a fixed root, so
            // concurrent calls do not write to the same files.
            Guid g = Guid.NewGuid();
            string tempPath = "C:\\testing\\" + g.ToString();

            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            
            profileTimings.AppendLine("Created temp directory " + g.ToString() + " " + stopwatch.ElapsedMilliseconds.ToString());

            List<string> files = new List<string>();

            // One counter numbers invoices and tickets together, so file names stay distinct even
            // when items share an InvoiceId: two items with InvoiceId 7 give Invoice7_1,
            // TicketForInvoice7_2, Invoice7_3 and TicketForInvoice7_4.
            int fileCounter = 0;


            profileTimings.AppendLine("processing all invoices " + stopwatch.ElapsedMilliseconds.ToString());

            foreach (var invoiceItem in items)
            {
                // The value finally added to @InvoiceIdList is the one built from the item's Id,
                // while @TicketList further down receives the item's InvoiceId.
                ParameterDiscreteValue idstrval = new ParameterDiscreteValue();
                idstrval.Value = invoiceItem.InvoiceId.ToString() ?? "";
                ParameterDiscreteValue idstrval2 = idstrval;
                ParameterDiscreteValue idstrval3 = new ParameterDiscreteValue();
                idstrval3.Value = invoiceItem.Id.ToString() ?? "";
                idstrval2 = idstrval3;

                // Clearing first makes each export use only this item's value instead of adding to
                // the values of earlier items; failures here are written to debug output and the
                // export still goes ahead.
                try
                {
                    rep.ParameterFields["@InvoiceIdList"].CurrentValues.Clear();
                }
                catch (Exception er){ Debug.WriteLine(er.Message);}
                try
                {
                    rep.ParameterFields["@InvoiceIdList"].CurrentValues.Add(idstrval2);
                }
                catch (Exception er) { Debug.WriteLine(er.Message); }

                fileCounter++;

                string invoiceFileName = "Invoice" + invoiceItem.InvoiceId + "_" + fileCounter + ".pdf";
                string path1 = tempPath + "\\" + invoiceFileName;

                // Each ExportToDisk runs the template's query again with the current parameter
                // value, producing one file per item, and the path is recorded so the join keeps
                // this order.
                rep.ExportToDisk(ExportFormatType.PortableDocFormat, path1);
                files.Add(path1);

                profileTimings.AppendLine("exported " + invoiceFileName + " " + stopwatch.ElapsedMilliseconds.ToString());

                // The ticket file for an invoice is added right after that invoice's file, so in
                // the joined PDF each invoice is followed by its tickets.
                if (doingTickets)
                {
                    fileCounter++;

                    ParameterDiscreteValue paramTransactionId = new ParameterDiscreteValue();
                    paramTransactionId.Value = invoiceItem.InvoiceId.ToString() ?? "";

                    repTickets.ParameterFields["@TicketList"].CurrentValues.Clear();
                    repTickets.ParameterFields["@TicketList"].CurrentValues.Add(paramTransactionId);

                    string ticketsFileName = "TicketForInvoice" + invoiceItem.InvoiceId + "_" + fileCounter + ".pdf";
                    string ticketsPath = tempPath + "\\" + ticketsFileName;

                    repTickets.ExportToDisk(ExportFormatType.PortableDocFormat, ticketsPath);
                    files.Add(ticketsPath);

                    profileTimings.AppendLine("exported " + ticketsFileName + " " + stopwatch.ElapsedMilliseconds.ToString());

                }


            }

            profileTimings.AppendLine("joining reports " + stopwatch.ElapsedMilliseconds.ToString());

            // Pages are copied in the order of the files list, into OutFile.pdf inside the same
            // temporary folder.
            string concatDir = this.concatenateFilePdfs(files, tempPath);

            profileTimings.AppendLine("reports joined " + stopwatch.ElapsedMilliseconds.ToString());

            MemoryStream finalData = new MemoryStream();

            // Unlike the single-report paths, the script here depends only on printInteraction
            // being non-empty, not on a FormatType.
            PdfReader reader = new PdfReader(concatDir);
            String js = "var res = app.setTimeOut('var pp = this.getPrintParams();pp.interactive = pp.constants.interactionLevel." + printInteraction + ";this.print(pp);', 200);";
            PdfStamper stamper = new PdfStamper(reader, finalData);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                stamper.JavaScript = js;
            }
            // Closing the stamper writes the finished PDF into finalData; the reader is closed
            // next because the joined file must no longer be open when the folder is deleted.
            stamper.Close();

            reader.Close();

            profileTimings.AppendLine("pdf stamp complete " + stopwatch.ElapsedMilliseconds.ToString());

            // Deletes the folder with every exported file and the joined file. An exception thrown
            // earlier skips this step and leaves the folder on disk, since the finally block
            // releases only the two reports.
            System.IO.Directory.Delete(tempPath, true);

            profileTimings.AppendLine("directories & files deleted " + stopwatch.ElapsedMilliseconds.ToString());

            // The stream is closed before it is returned; its contents stay available through
            // ToArray, which works on a closed MemoryStream.
            finalData.Close();
            
            profileTimings.AppendLine("stream closed " + stopwatch.ElapsedMilliseconds.ToString());

            stopwatch.Stop();
            Debug.Write(profileTimings.ToString());

            return finalData;
            }
            finally
            {
            // Close and Dispose are each wrapped so that a failure on one report does not stop the
            // other from being released, and no error from them escapes.
            try
            {
                rep.Close();
                rep.Dispose();
            }
            catch
            {
            }
            try
            {
                if (repTickets != null)
                {
                    repTickets.Close();
                    repTickets.Dispose();
                }
            }
            catch
            {
            }
            }
        }

        #endregion


        #region Ticket Text

        /// <summary>
        /// With a non-empty print value the PDF is copied through PdfStamper into a new stream
        /// carrying the same delayed print script that SetupPrint builds; an empty or null value
        /// returns the original bytes wrapped unchanged.
        /// </summary>
        private static System.IO.MemoryStream CrystalAddPrintIterationToPdf(String print, byte[] pdfBytes)
        {
            MemoryStream finalData;
            if (!string.IsNullOrEmpty(print))
            {
                finalData = new MemoryStream();

                PdfReader reader = new PdfReader(pdfBytes);
                String js = "var res = app.setTimeOut('var pp = this.getPrintParams();pp.interactive = pp.constants.interactionLevel." + print + ";this.print(pp);', 200);";
                PdfStamper stamper = new PdfStamper(reader, finalData);
                // Setting JavaScript on the stamper makes it document-level script, so it runs
                // when the viewer opens the file.
                stamper.JavaScript = js;
                stamper.Close();

                reader.Close();
            }
            else
            {
                finalData = new MemoryStream(pdfBytes);
            }
            return finalData;
        }


        #endregion

        #region combine pdfs

        /// <summary>
        /// Joins the given PDF files into path\OutFile.pdf page by page, in list order, and returns
        /// the full path of that file.
        /// </summary>
        string concatenateFilePdfs(List<string> inFiles, string path)
        {
            string outDir = path + "\\OutFile.pdf";
            using (System.IO.FileStream outFile = new FileStream(outDir, FileMode.Create))
            {
                Document document = new Document();
                PdfCopy pdf = new PdfCopy(document, outFile);

                document.Open();
                PdfReader reader = null;
                PdfImportedPage page = null;


                // PdfCopy numbers pages from 1, so the loop index i maps to page i + 1.
                inFiles.ForEach(file =>
                {
                    reader = new PdfReader(file);
                    for (int i = 0; i < reader.NumberOfPages; i++)
                    {
                        page = pdf.GetImportedPage(reader, i + 1);
                        pdf.AddPage(page);
                    }
                    // FreeReader writes out and drops what PdfCopy holds for this reader, so
                    // memory does not keep growing as more files are added; the reader can then be
                    // closed.
                    pdf.FreeReader(reader);
                    reader.Close();
                });

                pdf.Close();
                document.Close();
            }
            return outDir;
        }


        /// <summary>
        /// Same joining as concatenateFilePdfs, but the pages of the byte array come first,
        /// followed by the files in list order. It returns the folder it was given, not the path of
        /// OutFile.pdf.
        /// </summary>
        string concatenatePdfs(byte[] b, List<string> inFiles, string path)
        {
            using (System.IO.FileStream outFile = new System.IO.FileStream(path + "\\OutFile.pdf", FileMode.Create))
            {
                Document document = new Document();
                PdfCopy pdf = new PdfCopy(document, outFile);

                document.Open();
                PdfReader reader = null;
                PdfImportedPage page = null;
                reader = new PdfReader(b);

                for (int i = 0; i < reader.NumberOfPages; i++)
                {

                    page = pdf.GetImportedPage(reader, i + 1);
                    pdf.AddPage(page);
                }
                pdf.FreeReader(reader);
                reader.Close();

                inFiles.ForEach(file =>
                {
                    reader = new PdfReader(file);
                    for (int i = 0; i < reader.NumberOfPages; i++)
                    {

                        page = pdf.GetImportedPage(reader, i + 1);
                        pdf.AddPage(page);
                    }
                    pdf.FreeReader(reader);
                    reader.Close();
                });

                pdf.Close();
                document.Close();
                outFile.Close();
                return path;
            }
        }
        #endregion

        #region Apply Connections

        /// <summary>
        /// Sets log-on details on every table of the report and of each subreport. A table whose
        /// name contains IMAGE in any case goes to the store connection, and every other table goes
        /// to the main one; for example, a table named TicketImages becomes TICKETIMAGES and so
        /// uses the store. The same ReportDocument that was passed in is returned.
        /// </summary>
        private static ReportDocument ApplyConnectionInfo(ConnectionInfo crConnectionInfo, ReportDocument rep, ConnectionInfo crStoreConnectionInfo, bool forceOLEDBADODriverConversion)
        {

            foreach (Table table in rep.Database.Tables)
            {
                TableLogOnInfo tli = table.LogOnInfo;
                string tableName = tli.TableName.ToUpper();

                if (tableName.Contains("IMAGE"))
                {
                    tli.ConnectionInfo = crStoreConnectionInfo;
                }
                else
                {
                    tli.ConnectionInfo = crConnectionInfo;
                }
                // ApplyLogOnInfo has to be called with the changed object; changing the fields of
                // tli alone is not enough.
                table.ApplyLogOnInfo(tli);
            }

            foreach (var subreport in rep.Subreports)
            {
                foreach (Table table in ((ReportDocument)subreport).Database.Tables)
                {
                    TableLogOnInfo tli = table.LogOnInfo;
                    string tableName = tli.TableName.ToUpper();

                    if (tableName.Contains("IMAGE"))
                    {
                        tli.ConnectionInfo = crStoreConnectionInfo;
                    }
                    else
                    {
                        tli.ConnectionInfo = crConnectionInfo;
                    }
                    table.ApplyLogOnInfo(tli);
                }
            }

            //Changes the OleDB to ADO.NET - Fixes error
            //            Cannot get the current database information. Details Logon failed.  OLE DB provide supplied no error description. CC680185
            if (forceOLEDBADODriverConversion)
            {
                // The helper receives both connection infos after the per-table log-on details
                // have been applied, and runs only when the setting requests it.
                LanbeZo.Helpers.CrystalReportHelper.ChangeOleDbConnectionInfo(rep, crConnectionInfo, crStoreConnectionInfo);
            }
            return rep;
        }


        #endregion

        public System.IO.MemoryStream CrystalGenerateTicketText<T>(IEnumerable<T> data, CompanyInformation sender, String printInteraction, string dataTableName, String reportName, string conString, long? ticketId, long tranId, string conStringStore, Dictionary<string, string> dict, bool forceOLEDBADODriverConversion)
        {
            ReportDocument rep = new ReportDocument();
            rep.Load(reportName);

            SqlConnectionStringBuilder conBuilder = new SqlConnectionStringBuilder(conString);
            ConnectionInfo crConnectionInfo = new ConnectionInfo
            {
                ServerName = conBuilder.DataSource,
                DatabaseName = conBuilder.InitialCatalog,
                IntegratedSecurity = conBuilder.IntegratedSecurity,
                UserID = conBuilder.UserID,
                Password = conBuilder.Password,
            };
            SqlConnectionStringBuilder conStoreBuilder = new SqlConnectionStringBuilder(conStringStore);
            ConnectionInfo crStoreConnectionInfo = new ConnectionInfo
            {
                ServerName = conStoreBuilder.DataSource,
                DatabaseName = conStoreBuilder.InitialCatalog,
                IntegratedSecurity = conStoreBuilder.IntegratedSecurity,
                UserID = conStoreBuilder.UserID,
                Password = conStoreBuilder.Password,
            };

            rep = ApplyConnectionInfo(crConnectionInfo, rep, crStoreConnectionInfo, forceOLEDBADODriverConversion);
            ProcessFormulaValues(rep, dict);

            ParameterDiscreteValue tranIdValue = new ParameterDiscreteValue();
            tranIdValue.Value = tranId;

            foreach (ParameterField param in rep.ParameterFields)
            {
                var paramName = param.Name;

                if (paramName.Equals("@TransactionId"))
                {
                    param.CurrentValues.Add(tranIdValue);
                }
            }

            // Each call writes to its own file, so concurrent calls do not share it.
            string exportFileName = "c:\\Testing\\" + Guid.NewGuid().ToString() + ".txt";

            ExportOptions CrExportOptions = new ExportOptions();

            TextFormatOptions CrFormatTypeOptions = ExportOptions.CreateTextFormatOptions();
            // Text export lays out 33 lines per page at 12 characters per inch;
            // CrystalGenerateTicketHtml uses the same layout.
            CrFormatTypeOptions.LinesPerPage = 33;
            CrFormatTypeOptions.CharactersPerInch = 12;

            CrExportOptions.ExportFormatOptions = CrFormatTypeOptions;
            CrExportOptions.ExportFormatType = ExportFormatType.Text;

            DiskFileDestinationOptions CrDiskFileDestinationOptions = ExportOptions.CreateDiskFileDestinationOptions();
            CrDiskFileDestinationOptions.DiskFileName = exportFileName;

            CrExportOptions.DestinationOptions = CrDiskFileDestinationOptions;
            CrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;

            rep.Export(CrExportOptions);

            MemoryStream finalData;
            using (FileStream fileStream = File.OpenRead(exportFileName))
            {
                finalData = new MemoryStream();
                // SetLength grows the stream's buffer to the file's size, so reading straight into
                // GetBuffer fills it without another copy; Position stays 0. The cast to int
                // limits this to files under 2 GB.
                finalData.SetLength(fileStream.Length);
                fileStream.Read(finalData.GetBuffer(), 0, (int)fileStream.Length);
            }
            // The file is removed once its bytes are in memory; the closed stream still gives its
            // bytes through ToArray.
            File.Delete(exportFileName);
            finalData.Close();

            try
            {
                rep.Close();
                rep.Dispose();
            }
            catch
            {
            }

            return finalData;
        }

        /// <summary>
        /// Produces a PDF from a template whose parameters come from CrystalReportParams:
        /// CrystalGetReportDocument builds the document from ticketReportName, and the rest matches
        /// CrystalInvoicePdf, with the print script only in Print format and closeStr deciding
        /// whether the stream is rewound or closed.
        /// </summary>
        public static System.IO.MemoryStream CrystalGenericLongIdReport(List<long> ticketIdList, CrystalReportParams paramaters, StoreType storeType, CompanyInformation sender, String printInteraction, String invoiceReportName, String ticketReportName, bool closeStr, FormatType pm, Dictionary<string, string> dict, Zalronia.Core.ReportType reportType, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            ReportDocument rep = CrystalGetReportDocument(ticketReportName, dict, ticketIdList, paramaters, reportType, storeType, dc);
            using (Stream dataStream = rep.ExportToStream(ExportFormatType.PortableDocFormat))
            {
                byte[] reportBytes = new byte[dataStream.Length];
                dataStream.Read(reportBytes, 0, reportBytes.Length);

                //Handle PrintInteraction

                MemoryStream finalData = null;
                if (pm == PDFBase.FormatType.Print)
                {
                    finalData = CrystalAddPrintIterationToPdf(printInteraction, reportBytes);
                }
                else
                {
                    finalData = new MemoryStream(reportBytes);

                }

                if (!closeStr)
                {
                    try
                    {
                        finalData.Position = 0;
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    finalData.Close();
                }

                dataStream.Close();

                try
                {
                    rep.Close();
                    rep.Dispose();

                    // A full collection is forced right after the report is disposed, inside the
                    // same try, so a failure there is also ignored.
                    GC.Collect();
                }
                catch
                {
                }


                return finalData;
            }

        }

        /// <summary>
        /// Loads the template, applies connections and formulas, and fills every parameter whose
        /// lower-cased name it knows from the id list and CrystalReportParams. It returns the
        /// document without exporting or disposing it, so the caller owns it and must close and
        /// dispose it. Parameters whose names are not listed are left without values.
        /// </summary>
        public static ReportDocument CrystalGetReportDocument(string ticketReportName, Dictionary<string, string> dict, List<long> ticketIdList, CrystalReportParams paramaters, ReportType reportType, StoreType storeType, ZalroniaDataContext dc)
        {

            if (Zalronia5StoreConnectionString == null)
            {
                Zalronia5StoreConnectionString = SettingsHelper.LoadSetting("appservicezalroniastoreconn", dc);
            }

            ReportDocument rep = new ReportDocument();
            rep.Load(ticketReportName);

            SqlConnectionStringBuilder conBuilder = new SqlConnectionStringBuilder(Zalronia5ConnectionString);

            ConnectionInfo crConnectionInfo = new ConnectionInfo
            {
                ServerName = conBuilder.DataSource,
                DatabaseName = conBuilder.InitialCatalog,
                IntegratedSecurity = conBuilder.IntegratedSecurity,
                UserID = conBuilder.UserID,
                Password = conBuilder.Password,

            };
            SqlConnectionStringBuilder conStoreBuilder = new SqlConnectionStringBuilder(Zalronia5StoreConnectionString);
            ConnectionInfo crStoreConnectionInfo = new ConnectionInfo
            {
                ServerName = conStoreBuilder.DataSource,
                DatabaseName = conStoreBuilder.InitialCatalog,
                IntegratedSecurity = conStoreBuilder.IntegratedSecurity,
                UserID = conStoreBuilder.UserID,
                Password = conStoreBuilder.Password,
            };
            bool forceOLEDBADODriverConversion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), false);
            rep = ApplyConnectionInfo(crConnectionInfo, rep, crStoreConnectionInfo, forceOLEDBADODriverConversion);
            ProcessFormulaValues(rep, dict);


            StringBuilder sbStr = new StringBuilder();
            bool isFirst2 = true;
            // A null list gives an empty string, so parameters that take the joined ids receive
            // "".
            if (ticketIdList != null)
            {
                foreach (var c in ticketIdList)
                {
                    if (!isFirst2)
                    {
                        sbStr.Append("," + c);
                    }
                    else
                    {
                        sbStr.Append(c);
                        isFirst2 = false;
                    }

                }
            }

            foreach (ParameterField param in rep.ParameterFields)
            {
                // When IgnoreSubReportParams is false every parameter is considered. When it is
                // true, only parameters with an empty or null ReportName, which are those of the
                // main report, are filled; a subreport's @CompanyId, for example, is then skipped.
                var subReport = !paramaters.IgnoreSubReportParams || ((param.ReportName ?? "") == "");
                if (subReport)
                {
                    // Matching is done on the lower-cased name, so @CompanyId and @companyid are
                    // treated alike, and a null name becomes "" and matches no case.
                    switch ((param.Name ?? "").ToLower())
                    {
                        case "@docid":
                        case "@transactionid":
                        case "@transactionidlist":
                        case "@idlist":
                        case "@roundidlist":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = sbStr.ToString() });
                            break;

                        // @id receives the joined ids only for the report types listed; for every
                        // other report type it is left without a value.
                        case "@id":
                            switch (reportType)
                            {
                                case ReportType.InvoicesConsolidate:
                                case ReportType.InvoicesSummary:
                                case ReportType.InvoicesSummaryTable:
                                case ReportType.InvoicesAvg:
                                case ReportType.InvoicesTrend:
                                case ReportType.InvoicesZeroValue:
                                case ReportType.MidMonthInvoice:
                                case ReportType.WasteTransanctionSummaryInvoicesDetailed:
                                    param.CurrentValues.Add(new ParameterDiscreteValue { Value = sbStr.ToString() });
                                    break;
                            }

                            break;
                        case "@supplierid":
                            // A null SupplierId leaves the parameter without a value instead of
                            // passing null.
                            if (paramaters.SupplierId != null)
                            {
                                param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.SupplierId.ToString() });
                            }
                            break;
                        case "@type":
                            // @type is filled only when the parameter belongs to the main report,
                            // whose ReportName is empty.
                            if (param.ReportName.Equals("", StringComparison.InvariantCultureIgnoreCase))
                            {
                                param.CurrentValues.Add(new ParameterDiscreteValue() { Value = storeType });
                            }
                            break;
                        case "@companyid":
                            // A null CompanyId is sent as "0".
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.CompanyId == null ? "0" : paramaters.CompanyId.ToString() });
                            break;
                        case "@completed":
                            // The boolean is sent as the text "1" or "0".
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Completed ? "1" : "0" });
                            break;
                        // This name has no @ prefix, so it matches only a parameter named exactly
                        // creditcardnumber in any case.
                        case "creditcardnumber":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.CreditCardLastFour });
                            break;
                        case "@fromdate":
                            // Nullable properties such as FromDate are passed as they are, so a
                            // null value becomes a null parameter value.
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.FromDate });
                            break;
                        case "@todate":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ToDate });
                            break;
                        case "@locationid":
                            param.CurrentValues.Add(new ParameterDiscreteValue() { Value = paramaters.LocationId });
                            break;
                        case "@outlets":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Outlets });
                            break;
                        case "@productid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ProductId });
                            break;
                        case "@accountid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.AccountId });
                            break;
                        case "@addressid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.AddressId });
                            break;
                        case "@incscheduled":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.IncludeScheduled });
                            break;
                        case "@orderno":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.OrderNo });
                            break;
                        case "@penid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.PenId });
                            break;
                        case "@eventtype":
                        case "@eventtypes":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.EventTypes });
                            break;
                        case "@invoicetype":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.InvoiceType });
                            break;
                        case "@accounttype":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.AccountType });
                            break;
                        case "@addresstypes":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.AddressTypes });
                            break;
                        case "@invoicecategoryid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.InvoiceCategoryId });
                            break;
                        case "@zerovaluenet":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ZeroValueNet });
                            break;
                        case "@zerovalueproductprice":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ZeroValueProductPrice });
                            break;
                        case "@zerovaluehaulage":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ZeroValueHaulage });
                            break;
                        case "@letterranges":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.LetterRanges });
                            break;
                        case "@includechecked":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.IncludeChecked });
                            break;
                        case "@creditcontrollerids":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.CreditControllerIds });
                            break;
                        case "@companycode":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.CompanyCode });
                            break;
                        case "@accountno":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.AccountNo });
                            break;
                        case "@addressids":
                            // The ids are joined with commas, so [4, 9] gives "4,9", and a null
                            // entry becomes an empty item, as in "4,,9"; a null or empty list
                            // passes null.
                            if (paramaters.AddressIds != null && paramaters.AddressIds.Count > 0)
                            {
                                param.CurrentValues.Add(new ParameterDiscreteValue { Value = string.Join(",", paramaters.AddressIds) });
                            }
                            else
                            {
                                //Pass Null to Stored Procedure
                                param.CurrentValues.Add(new ParameterDiscreteValue { Value = null });
                            }
                            break;
                        case "@outletcode":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.OutletCode });
                            break;
                        case "@supplier":
                        case "@suppliercode":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.SupplierCode });
                            break;
                        case "@areacode":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.AreaCode });
                            break;
                        case "@internalacc":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.InternalAcc });
                            break;
                        case "@container":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Container });
                            break;
                        case "@ticketno":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.TicketNo });
                            break;
                        case "@exclnonrecycle":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ExclNonRecycled });
                            break;
                        case "@hazardous":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Hazardous });
                            break;
                        case "@includezerowasterecords":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.IncludeZeroWasteRecords });
                            break;
                        case "@showenergyrecovered":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.ShowEnergyRecovered });
                            break;
                        case "@postcode":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Postcode });
                            break;
                        case "@custorderno":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.CustOrderNo });
                            break;
                        case "@username":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Username });
                            break;
                        case "@invoiced":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Invoiced });
                            break;
                        case "@unitid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.UnitId });
                            break;
                        case "@vehicleid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.VehicleId });
                            break;
                        case "@salesrepid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.SalesRepId });
                            break;
                        case "@vehicletypeid":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.VehicleTypeId });
                            break;
                        case "@vehicleinternal":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.VehicleInternal });
                            break;
                        case "@addressreportgroupids":
                            // Same rule as @addressids: [2, 5] becomes "2,5", and a null or empty
                            // list passes null.
                            if (paramaters.AddressReportGroupIds != null && paramaters.AddressReportGroupIds.Count > 0)
                            {
                                param.CurrentValues.Add(new ParameterDiscreteValue { Value = string.Join(",", paramaters.AddressReportGroupIds) });
                            }
                            else
                            {
                                //Pass Null to Stored Procedure
                                param.CurrentValues.Add(new ParameterDiscreteValue { Value = null });
                            }
                            break;

                        case "@source":
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.Source });
                            break;
                    }
                }
            }
            return rep;
        }
        
        #endregion

        #region Crystal Text

        /// <summary>
        /// Builds a self-printing HTML page from a template's plain-text export. The body's onload
        /// calls window.print, the style block fixes the layout, and ConvertFormattingToHtml turns
        /// each exported line into HTML. The store connection string is filled lazily, as in the
        /// other static paths.
        /// </summary>
        public static string CrystalGenerateTicketHtml(List<long> ticketIdList, CrystalReportParams paramaters, CompanyInformation sender, String printInteraction, string dataTableName,
           String reportName, Dictionary<string, string> dict, RollPrinterHelper.TextTicketSettings textSettings, bool forceOLEDBADODriverConversion, ZalroniaDataContext dc)
        {
            if (Zalronia5StoreConnectionString == null)
            {
                Zalronia5StoreConnectionString = SettingsHelper.LoadSetting("appservicezalroniastoreconn", dc);
            }

            ReportDocument rep = new ReportDocument();
            rep.Load(reportName);

            SqlConnectionStringBuilder conBuilder = new SqlConnectionStringBuilder(Zalronia5ConnectionString);

            ConnectionInfo crConnectionInfo = new ConnectionInfo
            {
                ServerName = conBuilder.DataSource,
                DatabaseName = conBuilder.InitialCatalog,
                IntegratedSecurity = conBuilder.IntegratedSecurity,
                UserID = conBuilder.UserID,
                Password = conBuilder.Password,
            };

            SqlConnectionStringBuilder conStoreBuilder = new SqlConnectionStringBuilder(Zalronia5StoreConnectionString);

            ConnectionInfo crStoreConnectionInfo = new ConnectionInfo
            {
                ServerName = conStoreBuilder.DataSource,
                DatabaseName = conStoreBuilder.InitialCatalog,
                IntegratedSecurity = conStoreBuilder.IntegratedSecurity,
                UserID = conStoreBuilder.UserID,
                Password = conStoreBuilder.Password,
            };

            rep = ApplyConnectionInfo(crConnectionInfo, rep, crStoreConnectionInfo, forceOLEDBADODriverConversion);

            ProcessFormulaValues(rep, dict);

            //Changed this to the standard HTML5 Doctype to fix Chrome printing issues
            string docType = textSettings.UseItextSharpOutputStyle ? "<!DOCTYPE html>\r\n<html>" : "<html>";
            // Opening the page in a browser starts printing as soon as it has loaded.
            string bodyWithOnLoad = "<body onload=\"window.print()\">";
            string endBodyAndHtml = "</body></html>";
            // This style header  makes sure the ticket stays as fixed layout
            string styleHeader = "<style type='text/css'>\r\n\r\n                            body {\r\n\t                            vertical-align: baseline  !important;\r\n\t                            font-weight: normal  !important;\r\n\t                            font-family: Courier  !important;\r\n\t                            font-style: normal  !important;\r\n\t                            font-size: 100%  !important;\r\n\t                            border: 0 none  !important;\r\n\t                            outline: 0  !important;\r\n\t                            padding: 0  !important;\r\n\t                            margin: 0  !important;\r\n                                color: black !important;\r\n                                text-align: left !important;\r\n\t                            }\r\n\r\n                            pre {\r\n\t                            vertical-align: baseline  !important;\r\n\t                            font-weight: normal  !important;\r\n\t                            font-family: Courier  !important;\r\n\t                            font-style: normal  !important;\r\n\t                            font-size: 100%  !important;\r\n\t                            border: 0 none  !important;\r\n\t                            outline: 0  !important;\r\n\t                            padding: 0  !important;\r\n\t                            margin: 0  !important;\r\n                                color: black !important;\r\n                                text-align: left !important;\r\n\t                            }\r\n\r\n                            @page{       \r\n                                   margin: 0mm;\r\n                                 }\r\n                            </style>";

            // In this style the Courier block above is replaced by one sized from the settings:
            // {0} is the line height in mm, {1} and {2} the textarea width and height in mm, and
            // {3} the font size, which has no unit added so the setting must carry its own.
            // Doubled braces are literal braces for string.Format.
            if (textSettings.UseItextSharpOutputStyle)
            {
                string styleHeaderFormat = @"<style type='text/css'>
                                            body {{
                                                margin: 0;
                                                padding: 0;
                                                line-height: {0}mm;
                                            }}

                                            textarea {{
                                              width: {1}mm;
                                                height: {2}mm;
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
                                                height: {2}mm;
                                            }}
                                        </style>";

                // For example, LineHeight 4, TextAreaWidth 72, TextAreaHeight 100 and FontSize
                // "12px" give line-height: 4mm, width: 72mm, height: 100mm and font-size: 12px.
                styleHeader = string.Format(styleHeaderFormat, textSettings.LineHeight, textSettings.TextAreaWidth, textSettings.TextAreaHeight, textSettings.FontSize);
            }


            //Start
            StringBuilder sbStr = new StringBuilder();
            bool isFirst2 = true;
            // ticketIdList has to be non-null here; there is no null check as in
            // CrystalGetReportDocument.
            foreach (var c in ticketIdList)
            {
                if (!isFirst2)
                {
                    sbStr.Append("," + c);
                }
                else
                {
                    sbStr.Append(c);
                    isFirst2 = false;
                }

            }



            //Select the tickets
            foreach (ParameterField param in rep.ParameterFields)
            {
                // Only these names are filled, and there is no IgnoreSubReportParams filter, so a
                // subreport parameter with one of these names receives the same value.
                switch ((param.Name ?? "").ToLower())
                {
                    case "@transactionidlist":
                    case "@idlist":
                        param.CurrentValues.Add(new ParameterDiscreteValue { Value = sbStr.ToString() });
                        break;
                    case "@supplierid":
                        if (paramaters.SupplierId != null)
                        {
                            param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.SupplierId.ToString() });
                        }
                        break;
                    case "@companyid":

                        param.CurrentValues.Add(new ParameterDiscreteValue { Value = paramaters.CompanyId != null ? paramaters.CompanyId.ToString() : "0" });
                        break;
                }
            }
            //End


            ExportOptions CrExportOptions = new ExportOptions();

            TextFormatOptions CrFormatTypeOptions = ExportOptions.CreateTextFormatOptions();
            CrFormatTypeOptions.LinesPerPage = 33;
            CrFormatTypeOptions.CharactersPerInch = 12;

            CrExportOptions.ExportFormatOptions = CrFormatTypeOptions;

            CrExportOptions.ExportFormatType = ExportFormatType.Text;

            var requestContext = new ExportRequestContext();
            requestContext.ExportInfo = CrExportOptions;

            // The export goes straight to a stream through FormatEngine, so this path needs no
            // temporary file, and the stream is read as UTF-8 text.
            System.IO.Stream exportedStream = rep.FormatEngine.ExportToStream(requestContext);
            var report = "";
            using (StreamReader streamReader = new StreamReader(exportedStream, Encoding.UTF8))
            {

                report = streamReader.ReadToEnd();
            }


            String printIter = ConvertFormattingToHtml(report, textSettings.UseItextSharpOutputStyle);


            // The style block comes after the opening body tag; the parts are joined in this order
            // into one string that is returned.
            String styledTicket = docType + bodyWithOnLoad + styleHeader + printIter + endBodyAndHtml;

            try
            {
                rep.Close();
                rep.Dispose();
            }
            catch
            {
            }

            return styledTicket;
        }

        /// <summary>
        /// A null value gives an empty stream; the stream starts at position 0 holding the UTF-8
        /// bytes.
        /// </summary>
        private MemoryStream GenerateStreamFromString(string value)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(value ?? ""));
        }

        /// <summary>
        /// Turns exported report text into HTML. A null or empty input is returned as it is. In
        /// textarea mode, a line containing beginForm starts a new read-only textarea, closing the
        /// previous one; in the other mode each non-blank line becomes its own pre element and
        /// blank lines become br tags.
        /// </summary>
        private static string ConvertFormattingToHtml(string inStr, bool useItextSharp)
        {
            if (String.IsNullOrEmpty(inStr)) return inStr;

            String s = null;

            if (useItextSharp)
            {

                var ta = "<textarea readonly=\"readonly\">";
                var ct = "</textarea>";

                var sr = new StringReader(inStr);
                String lineStr;
                while ((lineStr = sr.ReadLine()) != null)
                {
                    String lineClean = lineStr;

                    // Spaces are removed only for these tests, so a line of nothing but spaces
                    // counts as blank; the text written out keeps its spaces.
                    lineClean = lineClean.Replace(" ", "");
                    if (String.IsNullOrEmpty(lineClean))
                    {
                        s += "\r\n";
                    }
                    else if (lineClean.Contains("beginForm") && string.IsNullOrEmpty(s))
                    {
                        // The first beginForm opens a textarea while nothing has been written yet;
                        // marker lines themselves are not copied to the output.
                        s = s + ta;
                    }
                    else if (lineClean.Contains("beginForm") && !string.IsNullOrEmpty(s) && s != ta)
                    {
                        // A later beginForm closes the current textarea and opens the next. For
                        // "beginForm / A / beginForm / B" the result is textarea, A, close,
                        // textarea, B, then a final line break and close.
                        s = s + ct;
                        s = s + ta;
                    }
                    else
                    {
                        // HtmlEncode turns <, > and & into entities, so ticket text shows
                        // literally and cannot end the textarea early.
                        s = s + HttpUtility.HtmlEncode(lineStr) + "\r\n";
                    }
                }

                s += "\r\n";
                sr.Close();
                // The closing tag is always appended, matching the textarea opened by the first
                // marker.
                s = s + ct;

            }
            else
            {   
                var sr = new StringReader(inStr);
                String lineStr;
                while ((lineStr = sr.ReadLine()) != null)
                {
                    String lineClean = lineStr;

                    lineClean = lineClean.Replace(" ", "");
                    if (String.IsNullOrEmpty(lineClean))
                    {
                        s = s + "<br />" + Environment.NewLine;
                    }
                    else
                    {
                        // Each line gets its own pre element so its spacing is kept: "A", "", "B"
                        // becomes a pre holding A, a br, and a pre holding B, each followed by
                        // Environment.NewLine.
                        s = s + "<pre>" + HttpUtility.HtmlEncode(lineStr) + "</pre>" + Environment.NewLine;
                    }
                }

                s = s + "<br />" + Environment.NewLine;
                sr.Close();

                //Cleans up any trailing line breaks.
                var removeBr = "<br />" + Environment.NewLine;
                var removeBrLen = removeBr.Length;
                // Every trailing br plus newline is removed, so the output ends with the last pre
                // element.
                while (s.EndsWith(removeBr))
                {
                    s = s.Substring(0, s.Length - removeBrLen);
                }

                // These counts are used only for the debug line below.
                var brCount = GetNumSubstringOccurrences(s, "<br />" + Environment.NewLine);
                var preCount = GetNumSubstringOccurrences(s, "</pre>" + Environment.NewLine);

                Debug.WriteLine("BRC: " + brCount + " PREC: " + preCount);
            }

            return s;
        }

        /// <summary>
        /// Counts matches that do not overlap, since the search resumes after each match: "aaaa"
        /// searched for "aa" gives 2. An empty text or empty search gives 0.
        /// </summary>
        private static int GetNumSubstringOccurrences(string text, string search)
        {
            var numSubstr = 0;
            var index = 0;

            if (!String.IsNullOrEmpty(text)
                && !String.IsNullOrEmpty(search))
            {
                while ((index = text.IndexOf(search, index)) > -1)
                {
                    numSubstr++;
                    index += search.Length;
                }
            }
            return numSubstr;
        }


        #endregion

        #endregion

        #region Generic DataTemplates
        /// <summary>
        /// Renders a template from in-memory objects instead of a database: the list is serialized
        /// to XML, loaded into a DataSet, column types are corrected by RefactorDataSet, and the
        /// DataSet becomes the report's data source. data has to implement IList, since it is cast
        /// directly.
        /// </summary>
        public MemoryStream CrystalGeneratePdf<T>(IEnumerable<T> data, CompanyInformation sender, String printInteraction, string dataTableName, String reportName)
        {
            ReportDocument rep = new ReportDocument();
            rep.Load(reportName);

            var xmlDoc = new XmlDocument();
            var localType = HelperGetTypeForSerializing<T>(data as IList);
            var list = (IList)data;
            var type = list.GetType();

            // The serializer is built for the runtime type of the list, for example List of
            // PdfTicket, so the root element and row elements follow that type.
            XmlSerializer xmlSer = new XmlSerializer(type);

            try
            {
                using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
                {
                    xmlSer.Serialize(memStream, data);

                    memStream.Flush();
                    memStream.Seek(0, System.IO.SeekOrigin.Begin);

                    xmlDoc.Load(memStream);
                }
            }
            catch
            {
                throw;
            }

            /*
             * Start code to generate the serialized xml and xsd files that represents the data
             * */

            string debugFileName = typeof(T).Name;

            // Reading the XML with no schema makes the DataSet infer tables from the element
            // names, with every column typed as string.
            DataSet dsDebugBefore = new DataSet();
            XmlParserContext contextDebug = new XmlParserContext(null, new XmlNamespaceManager(new NameTable()), null, XmlSpace.None);
            XmlTextReader xtrDebug = new XmlTextReader(xmlDoc.OuterXml, XmlNodeType.Document, contextDebug);
            dsDebugBefore.ReadXml(xtrDebug);
            xtrDebug.Close();

            // Copies of the data and schema are written under C:\ with the name of T in the file
            // name, before and after the refactor; the process needs write access there or these
            // calls throw.
            dsDebugBefore.WriteXml(@"C:\SerializedPreRefactor" + debugFileName + ".xml");
            dsDebugBefore.WriteXmlSchema(@"C:\SerializedPreRefactor" + debugFileName + ".xsd");

            //Refactor the DataSet here
            RefactorDataSet(ref dsDebugBefore);


            // The XML is read again into the corrected schema so the values land in the new
            // decimal, bool, DateTime, long and byte[] columns instead of strings.
            contextDebug = new XmlParserContext(null, new XmlNamespaceManager(new NameTable()), null, XmlSpace.None);
            xtrDebug = new XmlTextReader(xmlDoc.OuterXml, XmlNodeType.Document, contextDebug);
            dsDebugBefore.ReadXml(xtrDebug, XmlReadMode.ReadSchema);
            xtrDebug.Close();

            dsDebugBefore.WriteXml(@"C:\Serialized" + debugFileName + ".xml");
            dsDebugBefore.WriteXmlSchema(@"C:\Serialized" + debugFileName + ".xsd");

            /*
             * End code to generate the serialized xml and xsd files that represents the data
             * */


            rep.SetDataSource(dsDebugBefore);

            Stream dataStream = rep.ExportToStream(ExportFormatType.PortableDocFormat);
            byte[] reportBytes = new byte[dataStream.Length];
            dataStream.Read(reportBytes, 0, reportBytes.Length);

            //Handle PrintInteraction

            MemoryStream finalData;
            // Here the script depends only on printInteraction being non-empty, not on a
            // FormatType.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                finalData = new MemoryStream();

                PdfReader reader = new PdfReader(reportBytes);
                String js = "var res = app.setTimeOut('var pp = this.getPrintParams();pp.interactive = pp.constants.interactionLevel." + printInteraction + ";this.print(pp);', 200);";
                PdfStamper stamper = new PdfStamper(reader, finalData);
                stamper.JavaScript = js;
                stamper.Close();

                reader.Close();
            }
            else
            {
                finalData = new MemoryStream(reportBytes);
            }

            try
            {
                dataStream.Close();
                dataStream.Dispose();
            }
            catch (Exception)
            {
            }
            // CloseStream true leaves the stream open at whatever position it has; false rewinds
            // it to 0.
            if (!CloseStream)
            {
                finalData.Position = 0;
            }

            try
            {
                rep.Close();
                rep.Dispose();
            }
            catch
            {
            }

            return finalData;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Retypes known columns of a DataSet whose schema was inferred from XML, where every
        /// column is a string. Rows are cleared first, so the caller has to reload the data
        /// afterwards, as CrystalGeneratePdf does. Each retyped column is dropped and re-added with
        /// the same name and new type, which moves it to the end of its table's column order.
        /// </summary>
        public void RefactorDataSet(ref DataSet ds)
        {
            // Clear removes every row but keeps the tables and columns, so the columns can be
            // replaced without converting existing values.
            ds.Clear();


            foreach (DataTable dTable in ds.Tables)
            {
                //Create a handle to the list of columns to remove and append
                List<string> removeColumnList = new List<string>();
                List<DataColumn> addColumnList = new List<DataColumn>();

                // Table-specific retyping: in PdfTicket, UnitPrice becomes decimal and the four
                // flags become bool; Product.Date and the three PDFInvoiceItem dates become
                // DateTime.
                if (dTable.TableName.Equals("PdfTicket"))
                {
                    foreach (DataColumn column in dTable.Columns)
                    {
                        switch (column.ColumnName)
                        {
                            case "UnitPrice":
                                try
                                {
                                    removeColumnList.Add(column.ColumnName);
                                    addColumnList.Add(new DataColumn(column.ColumnName, typeof(decimal)));
                                }
                                catch { }
                                break;
                            case "IsOrder":
                            case "IsSkipTicket":
                            case "PrintCashValues":
                            case "InternalSupplier":
                                try
                                {
                                    removeColumnList.Add(column.ColumnName);
                                    addColumnList.Add(new DataColumn(column.ColumnName, typeof(bool)));
                                }
                                catch { }
                                break;
                        }
                    }
                }

                if (dTable.TableName.Equals("Product"))
                {
                    foreach (DataColumn column in dTable.Columns)
                    {
                        switch (column.ColumnName)
                        {
                            case "Date":
                                try
                                {
                                    removeColumnList.Add(column.ColumnName);
                                    addColumnList.Add(new DataColumn(column.ColumnName, typeof(DateTime)));
                                }
                                catch { }
                                break;
                        }
                    }
                }

                if (dTable.TableName.Equals("PDFInvoiceItem"))
                {
                    foreach (DataColumn column in dTable.Columns)
                    {
                        switch (column.ColumnName)
                        {
                            case "InvoiceDate":
                            case "FromDate":
                            case "ToDate":
                                try
                                {
                                    removeColumnList.Add(column.ColumnName);
                                    addColumnList.Add(new DataColumn(column.ColumnName, typeof(DateTime)));
                                }
                                catch { }
                                break;
                        }
                    }

                }

                // These names are retyped in whichever table holds them, for example
                // DriverSignatureBytes to byte[] so a template can draw the signature image.
                foreach (DataColumn column in dTable.Columns)
                {
                    switch (column.ColumnName)
                    {
                        case "OperatorSignatureBytes":
                        case "DriverSignatureBytes":
                            try
                            {
                                removeColumnList.Add(column.ColumnName);
                                addColumnList.Add(new DataColumn(column.ColumnName, typeof(byte[])));
                            }
                            catch (Exception er) { string errMsg = er.Message; }

                            break;
                        case "VatRate":
                            try
                            {
                                removeColumnList.Add(column.ColumnName);
                                addColumnList.Add(new DataColumn(column.ColumnName, typeof(decimal)));
                            }
                            catch
                            {
                            }
                            break;
                        case "ProductCapacity":
                            try
                            {
                                removeColumnList.Add(column.ColumnName);
                                addColumnList.Add(new DataColumn(column.ColumnName, typeof(long)));
                            }
                            catch
                            {
                            }
                            break;
                        case "GrossWeightDateTime":
                        case "TareWeightDateTime":
                            try
                            {
                                removeColumnList.Add(column.ColumnName);
                                addColumnList.Add(new DataColumn(column.ColumnName, typeof(DateTime)));
                            }
                            catch
                            {
                            }
                            break;
                    }
                }

                //Remove the columns
                if (removeColumnList.Any())
                {
                    // Removal and addition happen after the loops because changing a table's
                    // Columns collection while enumerating it throws.
                    foreach (string colName in removeColumnList)
                    {
                        dTable.Columns.Remove(colName);
                    }
                }

                //Add the columns
                if (addColumnList.Any())
                {
                    foreach (DataColumn col in addColumnList)
                    {
                        dTable.Columns.Add(col);
                    }
                }

            }

        }




        /// <summary>
        /// Applies caller overrides to a template. The key mailrun sets a parameter of that name to
        /// a boolean, and any other key replaces the text of the formula field of that name. With a
        /// null or empty dictionary, a mailrun parameter, if the template has one, is set to false.
        /// Every failure, such as an unknown formula name, is ignored.
        /// </summary>
        private static void ProcessFormulaValues(ReportDocument reportDocument, Dictionary<string, string> dict)
        {
            if (dict != null && dict.Count > 0)
            {
                //Process the values passed in
                foreach (KeyValuePair<string, string> item in dict)
                {
                    switch (item.Key)
                    {
                        case "mailrun":
                            //Support boolean values
                            try
                            {
                                ParameterDiscreteValue paramVal = new ParameterDiscreteValue();
                                // Convert.ToBoolean accepts "true" or "False" in any case; a value
                                // such as "1" throws FormatException, which is caught, and the
                                // parameter keeps no value.
                                paramVal.Value = Convert.ToBoolean(item.Value);

                                foreach (ParameterField param in reportDocument.ParameterFields)
                                {
                                    var paramName = param.Name;

                                    if (paramName.Equals("mailrun"))
                                    {
                                        param.CurrentValues.Add(paramVal);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        default:
                            try
                            {
                                // The value becomes formula source, so literal text has to carry
                                // its own quotes, for example "'Paid'"; the indexer throws for a
                                // name the template lacks, which the empty catch absorbs.
                                reportDocument.DataDefinition.FormulaFields[item.Key].Text = item.Value;
                            }
                            catch
                            {
                            }
                            break;
                    }

                }
            }
            else
            {
                //Add Custom Params if they don't exist
                try
                {
                    // Default for templates that declare a mailrun parameter when no overrides are
                    // passed, so they are not left with that parameter unset.
                    ParameterDiscreteValue paramVal = new ParameterDiscreteValue();
                    paramVal.Value = false;

                    foreach (ParameterField param in reportDocument.ParameterFields)
                    {
                        var paramName = param.Name;

                        if (paramName.Equals("mailrun"))
                        {
                            param.CurrentValues.Add(paramVal);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        //Helpers
        public static Type HelperGetTypeForSerializing<T>(IList list)
        {
            // The list argument is ignored; the type parameter alone decides the result.
            return typeof(T);
        }

        /// <summary>
        /// Tries to convert the drawing image in the given format first; if that fails it falls
        /// back to the overload that takes a colour, passing black.
        /// </summary>
        public iTextSharp.text.Image TryAddImage(System.Drawing.Image image, ImageFormat imageFormat)
        {
            try
            {
                return Image.GetInstance(image, imageFormat);
            }
            catch
            {
                return Image.GetInstance(image, BaseColor.BLACK);
            }
        }
        #endregion

        #region Crystal Classes
        /// <summary>
        /// Values that CrystalGetReportDocument copies into template parameters by name. Unset
        /// nullable properties reach the template as null, except SupplierId, which is skipped when
        /// null, CompanyId, which is sent as "0", and the two id lists, which are sent as null when
        /// empty.
        /// </summary>
        public class CrystalReportParams
        {

            public int? SupplierId { get; set; }
            public int? CompanyId { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public int? LocationId { get; set; }
            public int? ProductId { get; set; }
            public int? PenId { get; set; }
            public string Outlets { get; set; }
            public string OrderNo { get; set; }
            public bool IncludeScheduled { get; set; }
            public bool Completed { get; set; }
            public string CreditCardLastFour { get; set; }
            public string EventTypes { get; set; }
            public string InvoiceType { get; set; }
            public string AccountType { get; set; }
            public string AddressTypes { get; set; }
            public int? InvoiceCategoryId { get; set; }
            public string ZeroValueNet { get; set; }
            public string ZeroValueProductPrice { get; set; }
            public string ZeroValueHaulage { get; set; }
            public string LetterRanges { get; set; }
            public bool? IncludeChecked { get; set; }
            public string CreditControllerIds { get; set; }
            public string CompanyCode { get; set; }
            public string AccountNo { get; set; }
            public List<int?> AddressIds { get; set; }
            public string OutletCode { get; set; }
            public string SupplierCode { get; set; }
            public string AreaCode { get; set; }
            public bool? InternalAcc { get; set; }
            public string Container { get; set; }
            public string TicketNo { get; set; }
            public bool ExclNonRecycled { get; set; }
            public int? Hazardous { get; set; }
            public bool IncludeZeroWasteRecords { get; set; }
            public bool ShowEnergyRecovered { get; set; }
            public string Postcode { get; set; }
            public string CustOrderNo { get; set; }
            public string Username { get; set; }
            public bool IgnoreSubReportParams { get; set; }
            public bool? Invoiced { get; set; }
            public int? UnitId { get; set; }
            public int? VehicleId { get; set; }
            public int? SalesRepId { get; set; }
            public int? VehicleTypeId { get; set; }
            public bool? VehicleInternal { get; set; }
            public List<int> AddressReportGroupIds { get; set; }
            public string Source { get; set; }

        }
        #endregion
    }
}
