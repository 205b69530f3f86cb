/*
 * Builds one HTML page that prints tickets as fixed-width plain text, with one read-only textarea
 * per PdfTicket laid out by counting spaces and line breaks. GetTicketText writes the head, which
 * holds CSS sized from the settings and a script that prints on load and then closes the window.
 * For each ticket it then writes the ticket number, an account and delivery address block, two
 * reference rows, one row per item and a fixed footer. PadField sets every field to a column width
 * and HTML-encodes it, and SplitLines wraps long product descriptions at word boundaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket10
    {
        /// <summary>
        /// An empty list still yields a complete page, but its body holds no textarea.
        /// </summary>
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            var sb = new System.Text.StringBuilder();

            sb.Append("<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");

            // string.Format fills {0} with the line height, {1} and {2} with the width and height
            // in millimetres, and {3} with the font size. No unit is added to {3}, so FontSize
            // must carry its own. Braces are doubled so that Format emits literal CSS braces.
            string style = @"<style>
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

            sb.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            var printScript = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            // window_onload runs the chosen print call and closes the window after a 1 ms timeout;
            // the body tag's onload attribute is what calls it.
            var printScriptJs = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            sb.Append(string.Format(printScriptJs, printScript));

            // The Print sub calls ExecWB on the element with id WB, using the print command and
            // the option not to prompt the user. That object is written into the body under the
            // same flag, so the two must change together.
            if (settings.UseVbScriptPrint)
            {
                sb.Append(
@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }

            sb.Append("</head>\r\n");

            sb.Append("<body onload=\"window_onload();\">\r\n");
            if (settings.UseVbScriptPrint)
                sb.Append(
                    "<object id=\"WB\" width=\"0\" height=\"0\" classid=\"CLSID:8856F961-340A-11D0-A96B-00C04FD705A2\"> </object>");

            //write the text for the printer
            foreach (var ticket in data)
            {
                // Every row's vertical position depends on the exact number of "\r\n" written
                // before it, so adding or removing one shifts everything below.
                sb.Append("<textarea readonly=\"readonly\">");
                sb.Append("\r\n\r\n\r\n");
                sb.Append(PadField(ticket.TicketNo, 76, 'R'));
                sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");


                // Blank delivery fields are skipped, so the filled slots are packed from index 0.
                // At most five are filled (three lines, the postcode and the contact), which
                // leaves dal[5] null, and it prints as a blank column.
                string[] dal = new string[6];
                int addressLine = 0;

                //delivery address
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                {
                    dal[addressLine] = ticket.DeliveryAddressLine1;
                    addressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                {
                    dal[addressLine] = ticket.DeliveryAddressLine2;
                    addressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                {
                    dal[addressLine] = ticket.DeliveryAddressLine3;
                    addressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                {
                    dal[addressLine] = ticket.DeliveryAddressPostcode;
                    addressLine++;
                }
                if (ticket.IsOrder)
                {
                    // For orders, the contact name and telephone share one line; a null part
                    // formats as empty.
                    dal[addressLine] = string.Format("{0} {1}", ticket.DeliveryAddressContactName, ticket.DeliveryAddressContactTel);
                    addressLine++;
                }

                // Account lines are packed the same way, with up to five entries (four lines and
                // the postcode), so aal[5] stays null.
                string[] aal = new string[6];
                int accountAddressLine = 0;

                //supplier address
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine1))
                {
                    aal[accountAddressLine] = ticket.AccountAddressLine1;
                    accountAddressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine2))
                {
                    aal[accountAddressLine] = ticket.AccountAddressLine2;
                    accountAddressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine3))
                {
                    aal[accountAddressLine] = ticket.AccountAddressLine3;
                    accountAddressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine4))
                {
                    aal[accountAddressLine] = ticket.AccountAddressLine4;
                    accountAddressLine++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressPostcode))
                {
                    aal[accountAddressLine] = ticket.AccountAddressPostcode;
                    accountAddressLine++;
                }

                // Each of the six rows is 3 spaces, a 35-wide account column, 3 spaces and a
                // 35-wide delivery column, 76 characters in all. Null slots come out as 35 spaces.
                sb.Append(new string(' ', 3));
                sb.Append(PadField(aal[0], 35, 'L'));
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[0], 35, 'L'));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(aal[1], 35, 'L'));
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[1], 35, 'L'));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(aal[2], 35, 'L'));
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[2], 35, 'L'));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(aal[3], 35, 'L'));
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[3], 35, 'L'));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(aal[4], 35, 'L'));
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[4], 35, 'L'));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(aal[5], 35, 'L'));
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[5], 35, 'L'));
                sb.Append("\r\n");
                sb.Append("\r\n\r\n");

                // 'C' centres the account number in 30 columns; the order number follows in 30,
                // then 2 spaces and the driver in 20.
                sb.Append(PadField(ticket.AccountNo, 30, 'C'));
                sb.Append(PadField(ticket.CustomerOrderNo, 30, 'L'));
                sb.Append(new string(' ', 2));
                sb.Append(PadField(ticket.Driver, 20, 'L'));
                sb.Append("\r\n\r\n");

                sb.Append(PadField(ticket.OrderNo, 30, 'C'));
                // The space before dd belongs to the custom format, so the date text starts with a
                // space; a null Date formats as empty.
                sb.Append(PadField(string.Format("{0: dd-MM-yyyy}", ticket.Date), 30, 'L'));
                sb.Append(new string(' ', 2));
                sb.Append(PadField(ticket.Vehicle, 20, 'L'));
                sb.Append("\r\n\r\n");

                // iterate through the products
                int numberLines = 0;
                // The inner foreach advances count once per item, so the while body runs once when
                // there are items and not at all for an empty list.
                int count = 0;
                int itemCount = ticket.TicketItems.Count;
                string[] pd;
                while (count < itemCount)
                {
                    foreach (PdfTicketItem item in ticket.TicketItems)
                    {
                        sb.Append(PadField("No.", 7, 'L'));

                        // Descriptions over 50 characters are wrapped into at most two lines, and
                        // anything beyond them is dropped. The second line is indented 7 spaces so
                        // it sits under the first, and the quantity and unit follow on that second
                        // line.
                        if (item.ProductDescription.Length > 50)
                        {
                            pd = SplitLines(item.ProductDescription, 50, 2);
                            sb.Append(PadField(pd[0], 55, 'L'));
                            sb.Append("\r\n");
                            sb.Append(new string(' ', 7));
                            sb.Append(PadField(pd[1], 55, 'L'));
                            numberLines += 2;
                        }
                        else
                        {
                            sb.Append(PadField(item.ProductDescription, 55, 'L'));
                            numberLines++;
                        }
                        sb.Append(PadField(item.Quantity, 10, 'L'));
                        sb.Append(PadField(item.Unit, 10, 'L'));
                        sb.Append("\r\n");
                        count++;
                    }
                }

                //pad with empty lines
                switch (numberLines)
                {
                    // Only totals of one to six description lines get padding; for example, three
                    // lines add nine more breaks. Zero lines or more than six add none, which
                    // moves the footer.
                    case 1:
                        sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                        break;
                    case 2:
                        sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                        break;
                    case 3:
                        sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                        break;
                    case 4:
                        sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                        break;
                    case 5:
                        sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                        break;
                    case 6:
                        sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                        break;
                }

                sb.Append(new string(' ', 5));
                sb.Append("The products marked CE comply to CE requirements. Full details and\r\n");
                sb.Append(new string(' ', 5));
                sb.Append("declaration of performance of CE marked products can be found at\r\n");
                sb.Append(new string(' ', 5));
                sb.Append("www.supplier.example. Products not marked CE do not require a CE mark.");
                sb.Append("</textarea>");
            }

            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");
            return sb.ToString();
        }

        /// <summary>
        ///     Makes a string have a fixed length
        /// </summary>
        /// <param name="field">String to pad</param>
        /// <param name="padding">String to pad to</param>
        /// <param name="align">'L' = left align, 'R' = right align, otherwise centre</param>
        /// <returns></returns>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            // Values at or over the width are cut to exactly padding characters, and shorter ones
            // are padded. Encoding happens after the cut, so an entity such as &amp; is never
            // split, and the textarea shows it as one character.
            if (field.Length < padding)
            {
                if (align == 'L') // left align
                    return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
                if (align == 'R') // right align
                    return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
                // centre align, should round down
                int padleft = (padding - field.Length) / 2;
                // For centring, "AB" in a width of 7 gives padleft 2, so the field becomes "AB  ",
                // and the remaining 3 spaces go in front: "   AB  ". An odd remainder puts the
                // extra space on the left. Any align other than 'L' or 'R' takes this path.
                field = field + new string(' ', padleft);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }

            return WebUtility.HtmlEncode(field.Substring(0, padding));
        }

        /// <summary>
        /// Trailing zeros are stripped only when a point is present, followed by any dangling
        /// point: "12.500" gives "12.5", "12.00" gives "12" and "100" is unchanged.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains(".") && field.EndsWith("0"))
                field = field.Substring(0, field.Length - 1);
            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);

            return field;
        }
        /// <summary>
        ///     Splits contents of field into several lines
        ///     ensures line is not longer than maxLength
        ///     Also makes sure we only return as many lines as we want
        /// </summary>
        /// <param name="field">String to split</param>
        /// <param name="maxLength">Length of the ticket line</param>
        /// <param name="maxLines">Max number of lines to return</param>
        /// <returns>array of string with the lines</returns>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            // The result always has maxLines entries; slots that are not reached stay null, so a
            // null or empty field returns all nulls.
            int i = 0;
            string[] lines = new string[maxLines];
            if (string.IsNullOrEmpty(field))
                return lines;

            if (field.StartsWith(", "))
                field = field.Substring(2);

            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && i < maxLines)
            {
                // When the remainder is longer than maxLength, the line is cut at the last space
                // within the first maxLength characters, or hard-cut if there is no space. The
                // text is trimmed first, so that space is never at index 0 and each pass consumes
                // text. For example, with maxLength 10, "AAAA BBBB CCCC" gives "AAAA BBBB" and
                // then "CCCC". Text left over after maxLines lines is dropped.
                string tmpstring = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    lines[i] = tmpstring;
                    field = "";
                }
                else
                {
                    // trim the string off the last ' '
                    lines[i] = tmpstring.Contains(' ') ? tmpstring.Substring(0, tmpstring.LastIndexOf(' ')) : tmpstring;
                    // trim the field
                    field = field.Substring(lines[i].Length).TrimStart();
                }
                i++;
            }
            return lines;
        }
    }
}
