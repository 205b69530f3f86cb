/*
 * Builds a self-printing HTML page in which each ticket becomes fixed-width text inside its own
 * read-only textarea. GetTicketText writes a style block sized from the settings and an onload
 * script that prints and then closes the window. When VBScript printing is on, it also writes a
 * VBScript routine and the browser object that routine drives. It then calls BuildLayout once per
 * ticket, appending into the same builder. BuildLayout places each field at a fixed column width
 * and row by way of PadField, with runs of line breaks standing in for vertical positions.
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
    public class TXTTicket10_2
    {
        public string GetTicketText(List<FenbeNia.RollPrinterHelper.PdfTicket> data, FenbeNia.RollPrinterHelper.TextTicketSettings settings)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");
            // Braces are doubled because string.Format would otherwise read them as placeholders.
            // {0} (line height) is reused in three rules and {2} (height) in two, so one argument
            // list sizes the body, the textareas and the divs together.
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
            sb.Append(string.Format(styleTemplate, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            // The chosen call is inserted into window_onload below; "Print();" only resolves when
            // the VBScript block is also emitted under the same flag.
            var printCommand = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            // After printing, close is scheduled 1 ms later through setTimeout rather than called
            // directly.
            var jsTemplate = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            sb.Append(string.Format(jsTemplate, printCommand));
            if (settings.UseVbScriptPrint)
            {
                // Print calls ExecWB on the element with id WB using the print command and the
                // don't-prompt option, so it depends on the object tag written further down under
                // the same condition.
                sb.Append(@"<script language=""VBScript"">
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
            if (settings.UseVbScriptPrint) sb.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");

            // An empty list still yields a complete page, but with no textareas.
            foreach (var item in data)
            {
                sb.Append("<textarea readonly=\"readonly\">");
                // BuildLayout writes straight into sb; its return value is the same builder and is
                // ignored here.
                BuildLayout(sb, item);
                sb.Append("</textarea>");
            }

            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");

            return sb.ToString();
        }


        /// <summary>
        /// Null or empty input prints as blanks. Too-long text is cut to the padding width. 'L'
        /// pads on the right, 'R' on the left, and any other letter centres the text. For example,
        /// "ABC" at width 6 centred becomes "ABC " and then "  ABC ". Width is counted before HTML
        /// encoding, so an entity such as &amp;amp; still renders as one column inside the
        /// textarea.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding) return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L') return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R') return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else {
                var halfValue = (padding - field.Length) / 2;
                field = field + new string(' ', halfValue);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        /// <summary>
        /// Zeros are stripped only when a '.' is present, and a dangling '.' is then dropped:
        /// "12.500" gives "12.5", "12.000" gives "12", and "1200" is unchanged.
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
        /// Returns exactly maxLines slots, and unfilled slots stay null, as all of them do for
        /// empty input. A leading ", " is removed and line breaks become spaces. Words are then
        /// wrapped at maxLength, and any text beyond maxLines is discarded.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int num = 0;
            string[] lines = new string[maxLines];

            if (string.IsNullOrEmpty(field))
                return lines;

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
                    // The line breaks at the last space within the window, or cuts hard if the
                    // window has no space. For example, "red brick wall" at width 10 gives "red
                    // brick", and the rest becomes "wall".
                    lines[num] = val.Contains(' ') ? val.Substring(0, val.LastIndexOf(' ')) : val;
                    field = field.Substring(lines[num].Length).TrimStart();
                }
                num++;
            }
            return lines;
        }

        private StringBuilder BuildLayout(StringBuilder sb, FenbeNia.RollPrinterHelper.PdfTicket ticket)
        {
            // Line 1
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            // The batch number is right-aligned against column 92 after three blank rows.
            sb.Append(PadField(ticket.BatchTicketNo, 92, 'R'));
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");

            // Line 2
            sb.Append(PadField(string.Format("{0: dd-MMM-yyyy}", ticket.Date), 25));
            // The space after the colon in each format string is literal, so both the date and the
            // time columns begin with a space.
            sb.Append(PadField(string.Format("{0: H:mm}", ticket.Date), 25));
            sb.Append(PadField(ticket.DeliveryTime, 20));
            sb.Append(PadField(ticket.Vehicle, 25));
            sb.Append(PadField(ticket.Driver, 25));
            sb.Append("\r\n");
            sb.Append("\r\n");

            // Line 3
            sb.Append(PadField(ticket.AccountNo, 50));
            sb.Append(PadField(ticket.Quantity, 20));
            sb.Append(PadField(ticket.LoadsToday.ToString(), 25));
            sb.Append(PadField(ticket.Quantity, 25));
            sb.Append("\r\n");
            sb.Append("\r\n");

            // Lines 4-8
            var deliveryAddresses = new string[6];
            // Non-empty address parts are packed upward so that blank parts leave no gap. For
            // example, with Line2 empty, slot 1 holds Line3 and slot 2 holds the postcode. Only
            // slots 0 to 2 are printed, so the postcode or contact line can fall off.
            int i = 0;

            if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
            {
                deliveryAddresses[i] = ticket.DeliveryAddressLine1;
                i++;
            }
            if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
            {
                deliveryAddresses[i] = ticket.DeliveryAddressLine2;
                i++;
            }
            if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
            {
                deliveryAddresses[i] = ticket.DeliveryAddressLine3;
                i++;
            }
            if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
            {
                deliveryAddresses[i] = ticket.DeliveryAddressPostcode;
                i++;
            }
            if (ticket.IsOrder)
            {
                // A null name or telephone number formats as empty text, leaving a stray space on
                // the line.
                deliveryAddresses[i] = string.Format("{0} {1}", ticket.DeliveryAddressContactName, ticket.DeliveryAddressContactTel);
                i++;
            }

            sb.Append(PadField(deliveryAddresses[0], 50));
            sb.Append(PadField(ticket.Product, 20));
            sb.Append(PadField(ticket.ProductDescription, 50));
            sb.Append("\r\n");
            sb.Append(PadField(deliveryAddresses[1], 50));
            sb.Append("\r\n");
            sb.Append(PadField(deliveryAddresses[2], 50));
            sb.Append("\r\n");

            // Line 9
            sb.Append("\r\n");
            sb.Append("\r\n");
            // The 25 blank columns push the contact telephone number to column 26.
            sb.Append(PadField("", 25));
            sb.Append(PadField(ticket.DeliveryAddressContactTel, 25));
            sb.Append(PadField(ticket.CustomerOrderNo, 25));
            sb.Append("\r\n");

            // Remaining lines
            sb.Append("\r\n");
            // These trailing line breaks end every ticket with the same run of empty rows inside
            // its textarea.
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");

            return sb;
        }
    }
}
