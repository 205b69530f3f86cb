/*
 * Builds one HTML page that prints a list of tickets on roll stationery and then closes itself.
 * GetTicketText writes a style block sized from the settings and an onload script that starts
 * printing and closes the window on a timer. When the VBScript option is set, it also writes a
 * print routine and the browser object that routine drives. Each ticket becomes one read-only
 * textarea whose text is placed by hand: blank lines set the row and runs of spaces set the
 * column. PadField fits every value to its column width and HTML-encodes it, and item lines,
 * blank-line padding and weights taken from the ticket's items follow in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Zalronia.Core;
using FenbeNia;



namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Renders tickets in a fixed-column layout; each ticket is one textarea and fields are placed
    /// by leading-space counts.
    /// </summary>
    public class TXTTicket23
    {
        /// <summary>
        /// Sections are appended in page order: head, style, scripts, body, then one textarea per
        /// ticket, so window_onload is defined in the head before the body tag that names it. An
        /// empty list still gives a page that prints and closes, with no tickets on it.
        /// </summary>
        public string GetTicketText(List<FenbeNia.RollPrinterHelper.PdfTicket> data, FenbeNia.RollPrinterHelper.TextTicketSettings settings)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");
            var styleTemplate = @"<style>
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
            // The same line height {0} is given to body, textarea and div, so every text row has
            // one pitch. {3} is written with no unit, so the FontSize setting must carry its own.
            sb.Append(string.Format(styleTemplate, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            var printCommand = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            var jsTemplate = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            // The {0} slot takes the print call picked above, which makes it the first statement
            // the onload function runs.
            sb.Append(string.Format(jsTemplate, printCommand));
            if (settings.UseVbScriptPrint)
            {
                sb.Append(@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }
            sb.Append("</head>");
            // The body's onload attribute is what runs window_onload, so printing starts only
            // after the page, with every textarea, has loaded.
            sb.Append("<body onload=\"window_onload();\">");
            if (settings.UseVbScriptPrint) sb.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");


            foreach (var item in data)
            {
                sb.Append("<textarea readonly=\"readonly\">");
                // Two blank lines at the top of each textarea move the first printed row down the
                // form.
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 1
                sb.Append(new string(' ', 41));
                // The ticket number starts at column 41, counting from zero, and is cut or padded
                // to 10 columns, ending at column 50.
                sb.Append(PadField(item.TicketNo, 10));
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 2
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 3
                sb.Append("\r\n");
                // Counting from zero and including the 10, 4 and 5 spaces written between the
                // fields, this row puts the outlet in columns 10–21, the date in 26–35 and the
                // time in 41–50.
                sb.Append(new string(' ', 10));
                sb.Append(PadField(item.OutletName, 12));
                sb.Append(new string(' ', 4));
                // The date's default ToString text under the current culture is cut to its first
                // 10 characters, so any time part beyond that is not printed.
                sb.Append(PadField(item.Date.ToString(), 10));
                sb.Append(new string(' ', 5));
                // TimeOffSite is parsed with Convert.ToDateTime under the current culture; text
                // that does not parse throws and stops the whole page.
                sb.Append(PadField(!string.IsNullOrEmpty(item.TimeOffSite) ? Convert.ToDateTime(item.TimeOffSite).ToShortTimeString() : "", 10));
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 4
                sb.Append(new string(' ', 8));
                sb.Append(PadField(item.CustomerOrderNo, 20));
                sb.Append("\r\n");

                // Line 5
                sb.Append(new string(' ', 38));
                sb.Append(PadField(item.Haulier, 13));
                sb.Append("\r\n");

                // Line 6
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.AccountAddressName, 35));
                sb.Append("\r\n");

                // Line 7
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.DeliveryAddressName, 35));
                sb.Append("\r\n");

                // Line 8
                sb.Append(new string(' ', 2));
                // The address fills columns 2–36; after one space, the driver fills columns 38–50.
                sb.Append(PadField(item.DeliveryAddressLine1, 35));
                sb.Append(new string(' ', 1));
                sb.Append(PadField(item.Driver, 13));
                sb.Append("\r\n");

                // Line 9
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.DeliveryAddressLine2, 35));
                sb.Append("\r\n");

                // Line 10
                sb.Append(new string(' ', 2));
                sb.Append(PadField(item.DeliveryAddressLine3, 35));
                sb.Append("\r\n");

                // Line 11
                sb.Append(new string(' ', 8));
                // Postcode goes in columns 8–17, contact telephone in 23–34 and vehicle in 39–46.
                sb.Append(PadField(item.DeliveryAddressPostcode, 10));
                sb.Append(new string(' ', 5));
                sb.Append(PadField(item.DeliveryAddressContactTel, 12));
                sb.Append(new string(' ', 4));
                sb.Append(PadField(item.Vehicle, 8));
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 12
                sb.Append(new string(' ', 11));
                // Material notes get a single row that starts at column 11 and is cut to 40
                // characters.
                sb.Append(PadField(item.MaterialNotes, 40));
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 13
                // Each item is displayed as 2 lines
                int i = 0;

                // Items described as "PART LOAD", compared without case, are not printed and do
                // not count toward c.
                int c = item.TicketItems.Count(x => x.ProductDescription.ToUpper() != "PART LOAD");

                if (c > 0)
                {
                    // The outer loop runs once, because the inner pass raises i to c; a null
                    // ProductDescription throws in the count above first.
                    while (i < c)
                    {
                        foreach (var ticketItem in item.TicketItems)
                        {
                            if (ticketItem.ProductDescription.ToUpper() != "PART LOAD")
                            {
                                sb.Append(new string(' ', 2));
                                // Quantity, unit and description are joined and cut to 50 columns,
                                // so long descriptions are truncated.
                                sb.Append(PadField(ticketItem.Quantity + " " + ticketItem.UnitOfSaleDesc + " " + ticketItem.ProductDescription, 50));
                                sb.Append("\r\n");
                                sb.Append(new string(' ', 2));
                                // The second line of each item holds the extra description,
                                // indented like the first and cut to 45 characters. A null value
                                // gives a row of blanks, so each item still takes two lines.
                                sb.Append(PadField(ticketItem.ProductExtraDescription, 45));

                                sb.Append("\r\n");
                                i++;
                            }
                        }
                    }
                }

                // Pads so the weights land on the same printed lines: each item takes two lines,
                // and 2, 3 or 4 items add 4, 2 or 0 blank lines. Any other count, including zero,
                // adds 6, and counts above 4 push the weights down.
                switch (c)
                {
                    case 2:
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        break;
                    case 3:
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        break;
                    case 4:
                        break;
                    default:
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        sb.Append("\r\n");
                        break;
                }

                // Line 14
                var grossWeight = item.TicketItems.Where(a => a.GrossWeightValue.HasValue).OrderByDescending(a => a.GrossWeightValue).Select(a => a.GrossWeightValue).FirstOrDefault();
                var tareWeight = item.TicketItems.Where(a => a.TareWeightValue.HasValue).OrderBy(a => a.TareWeightValue).Select(a => a.TareWeightValue).FirstOrDefault();
                // Net is summed over all items, including the PART LOAD items that were not
                // printed.
                var netWeight = item.TicketItems.Sum(a => a.NetWeightValue);
                sb.Append(new string(' ', 28));
                // Weights divide by 1000 to print in larger units; for example, 12500 prints as
                // 12.5, with the decimal text formatted by the current culture.
                sb.Append(PadField((Convert.ToDecimal(grossWeight) / 1000).ToString(), 13));
                sb.Append("\r\n");
                sb.Append("\r\n");

                // Line 15
                sb.Append(new string(' ', 28));
                sb.Append(PadField((Convert.ToDecimal(tareWeight) / 1000).ToString(), 13));
                sb.Append("\r\n");
                sb.Append(new string(' ', 40));
                // Tonnes ordered today goes on the line after tare, at column 40, within 7
                // columns.
                sb.Append(PadField(item.TonnesOrderedToday.ToString(), 7));
                sb.Append("\r\n");

                // Line 16
                sb.Append(new string(' ', 28));
                sb.Append(PadField((Convert.ToDecimal(netWeight) / 1000).ToString(), 13));
                sb.Append("\r\n");

                // Line 17
                sb.Append(new string(' ', 40));
                // No line break is written after the last field, so the closing textarea tag
                // follows straight on from it.
                sb.Append(PadField((Convert.ToDecimal(item.NetWeightToday) / 1000).ToString(), 15));

                // Closing the textarea ends this ticket, and the next ticket's textarea follows
                // directly; the textarea height from the settings sets how much page space each
                // ticket takes.
                sb.Append("</textarea>");
            }

            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");

            return sb.ToString();
        }

        /// <summary>
        /// Widths count characters before encoding, so the printed column count stays right even
        /// when encoding makes the markup longer. For example, "R&amp;D" in 5 columns becomes
        /// "R&amp;amp;D" plus two spaces, which still shows as five columns.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding) return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L') return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R') return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else
            {
                var halfValue = (padding - field.Length) / 2;
                field = field + new string(' ', halfValue);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        /// <summary>
        /// Only '.' counts as a decimal point, so a comma-decimal value such as "12,500" is
        /// returned unchanged. An empty string is returned as it is, and a null one throws.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
            {
                field = field.Substring(0, field.Length - 1);
            }
            if (field.EndsWith(".")) field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// For example, "ab cd ef" with a width of 5 and 2 lines breaks at the space in "ab cd" to
        /// give "ab". The rest, "cd ef", then fits whole as the second line.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int num = 0;
            string[] lines = new string[maxLines];

            if (string.IsNullOrEmpty(field))
                return lines;

            // Only one leading ", " is removed; after that, line breaks become spaces and the text
            // is trimmed.
            if (field.StartsWith(", "))
                field = field.Substring(2);

            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            while (field.Length > 0 && num < maxLines)
            {
                string val = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);

                if (field.Length <= maxLength)
                {
                    lines[num] = val;
                    field = "";
                }
                else
                {
                    // The remaining text never starts with a space here, so any space found in the
                    // window is past its first character. For a width of at least 1, every line is
                    // therefore non-empty and the loop moves on.
                    lines[num] = val.Contains(' ') ? val.Substring(0, val.LastIndexOf(' ')) : val;
                    // Cutting at the line's length and trimming the start drops the space that the
                    // break fell on.
                    field = field.Substring(lines[num].Length).TrimStart();
                }
                num++;
            }
            return lines;
        }
    }
}
