/*
 * Builds one HTML page in which each ticket is laid out as fixed-column plain text inside its own
 * read-only textarea, and the page prints itself when it loads. GetTicketText writes a style block
 * sized from the settings and a print script chosen by the settings, then fills each textarea with
 * blank lines and runs of spaces so that fields land at fixed rows and columns. PadField cuts or
 * pads every value to an exact width, which keeps those columns aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket15
    {
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            var html = new StringBuilder();

            html.Append("<html>");
            html.Append("\r\n");
            html.Append("<head>");
            html.Append("\r\n");

            // Add style information
            var styleFormat = @"<style>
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
            // The doubled braces are literal CSS braces for string.Format. Placeholder {0} is the
            // line height and appears three times, {1} is the width and {2} the height. {3} is the
            // font size, which gets no unit added, unlike the others, which get mm.
            html.Append(string.Format(styleFormat, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // Print() exists only in the VBScript block added under this same flag, so the command
            // and that block must stay in step.
            var printCommand = settings.UseVbScriptPrint ? @"Print();" : @"window.print();";
            var scriptFormat = @"<script>
    function window_onload(){{
        {0}
        // setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            html.Append(string.Format(scriptFormat, printCommand));

            // The script calls ExecWB on the element with id WB, which the body adds under the
            // same flag. With command 6 and option 2 it prints without showing a dialog.
            if (settings.UseVbScriptPrint)
            {
                html.Append(
@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }

            html.Append("</head>\r\n");
            // The onload handler runs window_onload from the head script, so printing starts only
            // after the whole page has loaded.
            html.Append("<body onload=\"window_onload();\">\r\n");

            if (settings.UseVbScriptPrint)
                html.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");

            // An empty list gives a page with no textareas that still prints.
            foreach (var ticket in data)
            {
                html.Append(@"<textarea readonly=""readonly"">");

                // Magic header for navigating to the first line
                html.Append("\r\n\r\n\r\n\r\n\r\n");

                // The first row is 37 spaces plus fields of 12, 3, 15 and 10, which makes it 77
                // columns wide.
                html.Append(new string(' ', 37));
                html.Append(PadField(ticket.CustomerOrderNo, 12));
                html.Append(new string(' ', 3));
                // A missing date becomes a blank field 15 columns wide, so the columns after it do
                // not shift.
                html.Append(PadField(ticket.Date.HasValue ? ticket.Date.Value.ToString("dd/MM/yyyy") : "", 15));
                html.Append(PadField("conv note", 10));

                html.Append("\r\n\r\n\r\n\r\n");

                html.Append(new string(' ', 37));
                html.Append(PadField(ticket.AccountNo, 18));
                html.Append(PadField(ticket.AccountName, 12));

                html.Append("\r\n\r\n\r\n\r\n");

                html.Append(new string(' ', 40));
                html.Append(PadField(ticket.DeliveryAddressName, 18));
                html.Append("\r\n");

                html.Append(new string(' ', 40));
                html.Append(PadField(ticket.DeliveryAddressLine1, 18));
                html.Append("\r\n");

                html.Append(new string(' ', 40));
                html.Append(PadField(ticket.DeliveryAddressLine2, 18));
                html.Append("\r\n");

                html.Append(new string(' ', 40));
                html.Append(PadField(ticket.DeliveryAddressPostcode, 18));

                html.Append("\r\n\r\n\r\n\r\n");


                // The fields in this row total 1+5+2+24+3+10+3+10+3+10 = 71 columns.
                html.Append(new string(' ', 1));
                html.Append(PadField(ticket.HaulierRef, 5));
                html.Append(new string(' ', 2));
                html.Append(PadField(ticket.SupplierName, 24));
                html.Append(new string(' ', 3));
                html.Append(PadField(ticket.Vehicle, 10));
                html.Append(new string(' ', 3));
                html.Append(PadField(ticket.Container, 10));
                html.Append(new string(' ', 3));
                html.Append(PadField(ticket.Driver, 10));

                html.Append("\r\n\r\n\r\n\r\n");

                html.Append(new string(' ', 1));
                html.Append(PadField(ticket.Product, 13));
                html.Append(new string(' ', 3));
                html.Append(PadField(ticket.ProductDescription, 35));
                html.Append(new string(' ', 2));

                // The joined text is cut to 30 characters, so a long weight can push the load
                // count out of the field.
                html.Append(PadField(ticket.NetWeight + " / Meters / " + ticket.LoadsToday, 30));


                html.Append("\r\n\r\n\r\n");
                html.Append(new string(' ', 34));
                // A blank field still writes its spaces and line break, which holds the rows below
                // in place.
                html.Append(PadField("", 10));
                html.Append("\r\n");

                html.Append(new string(' ', 34));
                // Replacing the pound sign with a space keeps the length the same, so the padding
                // is unchanged. A null value becomes an empty field, here through ?? and below
                // through PadField.
                html.Append(PadField(ticket.PPU?.Replace('£', ' ') ?? "", 10));
                html.Append("\r\n");

                html.Append(new string(' ', 34));
                html.Append(PadField(ticket.PaymentNett?.Replace('£', ' '), 10));
                html.Append("\r\n");

                html.Append(new string(' ', 34));
                html.Append(PadField(ticket.PaymentVatt?.Replace('£', ' '), 10));
                html.Append("\r\n");

                html.Append(new string(' ', 34));
                html.Append(PadField(ticket.PaymentGross?.Replace('£', ' '), 10));

                // The last value has no line break after it.
                html.Append("</textarea>");
            }

            html.Append("</body>");
            html.Append("</html>");

            return html.ToString();
        }

        /// <summary>
        /// Null or empty input becomes spaces only. For example, "AB" with width 5 gives "AB   ",
        /// and "ABCDEFG" with width 5 gives "ABCDE". Width is measured before HTML encoding, so
        /// "&amp;" counts as one column even though it is written as "&amp;amp;". With padFront
        /// set, the value is right-aligned.
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));

            if (padFront)
                return new string(' ', padding - field.Length) + WebUtility.HtmlEncode(field);

            return WebUtility.HtmlEncode(field) + new string(' ', padding - field.Length);
        }

        /// <summary>
        /// Always returns an array of exactly maxLines entries, and any line not filled stays null.
        /// A leading ", " is removed and line breaks become spaces. Each line ends at the last
        /// space within maxLength characters, or is cut hard if there is no space. Text beyond
        /// maxLines is dropped. For example, "ab cd ef" with maxLength 5 gives "ab" and then "cd
        /// ef".
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            var lineIndex = 0;
            var strings = new string[maxLines];

            if (string.IsNullOrEmpty(field))
                return strings;

            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            while (field.Length > 0 && lineIndex < maxLines)
            {
                var s = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    strings[lineIndex] = s;
                    field = "";
                }
                else
                {
                    strings[lineIndex] = s.Contains(' ') ? s.Substring(0, s.LastIndexOf(' ')) : s;
                    var w = strings[lineIndex];
                    // The field was trimmed and each remainder is TrimStart-ed, so a line can
                    // never be empty and every pass consumes text.
                    field = field.Substring(w.Length).TrimStart();
                }
                lineIndex++;
            }

            return strings;
        }
    }
}
