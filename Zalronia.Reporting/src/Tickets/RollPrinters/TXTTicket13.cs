/*
 * Builds a self-printing HTML page with one read-only textarea per PdfTicket, laid out in fixed
 * columns by counting spaces and line breaks. GetTicketText writes CSS sized from the settings and
 * a script that prints on load and then closes the window. For each ticket it then writes a header
 * row, a block that pairs the delivery address with supplier details, date and time rows carrying
 * product and weights, and three note lines with optional cash totals. PadField sets each value to
 * a width, optionally right-aligned, and HTML-encodes it, and SplitLines wraps the notes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket13
    {
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            var sb = new System.Text.StringBuilder();

            sb.Append("<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");

            // {0} is the line height, {1} and {2} are the width and height in mm, and {3} is the
            // font size, used exactly as given. The doubled braces come out as single ones.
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
            var printScriptJs = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            sb.Append(string.Format(printScriptJs, printScript));

            // Print calls ExecWB on the WB object with the option not to prompt the user; that
            // object is only written under the same flag.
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
                // The header row is 5 spaces, the account name in 22, 10 spaces, the ticket number
                // in 25 and the outlet name in 21.
                sb.Append("<textarea readonly=\"readonly\">");
                sb.Append("\r\n");
                sb.Append("\r\n");

                //account name
                sb.Append(new string(' ', 5));
                sb.Append(PadField(ticket.AccountName, 22, false));
                sb.Append(new string(' ', 10));
                sb.Append(PadField(ticket.TicketNo, 25, false));
                sb.Append(PadField(ticket.OutletName, 21, false));
                sb.Append("\r\n");


                sb.Append("\r\n");
                sb.Append("\r\n");

                // The vehicle is placed after 61 spaces of indent.
                sb.Append(new string(' ', 36));
                sb.Append(new string(' ', 25));
                sb.Append(PadField(ticket.Vehicle, 25, false));
                sb.Append("\r\n");

                //delivery address
                string[] dal = new string[6];
                int addressLine = 0;

                // Each address part keeps its own row: an empty string becomes a single space
                // instead of being skipped. The != "" test lets null through, and PadField prints
                // it as blanks. dal[0] repeats the account name from the header row.
                dal[addressLine] = ticket.AccountName != "" ? ticket.AccountName : " ";
                addressLine++;

                dal[addressLine] = ticket.DeliveryAddressName != "" ? ticket.DeliveryAddressName : " ";
                addressLine++;

                dal[addressLine] = ticket.DeliveryAddressLine1 != "" ? ticket.DeliveryAddressLine1 : " ";
                addressLine++;

                dal[addressLine] = ticket.DeliveryAddressLine2 != "" ? ticket.DeliveryAddressLine2 : " ";
                addressLine++;
                var deladdLine3 = !string.IsNullOrEmpty(ticket.DeliveryAddressLine3) ? ticket.DeliveryAddressLine3 : " ";
                var DeliveryAddressLineAndPostCode = !string.IsNullOrEmpty(ticket.DeliveryAddressPostcode) ? ticket.DeliveryAddressPostcode : " ";
                var dal3Pdal4 = string.IsNullOrEmpty(deladdLine3.Trim()) ? DeliveryAddressLineAndPostCode.Trim() ?? "" : deladdLine3 + " " + DeliveryAddressLineAndPostCode;

                dal[addressLine] = dal3Pdal4;
                addressLine++;

                // The right column holds the supplier name after 20 spaces, the licence after 23
                // and the customer order number after 20; the fourth and fifth rows carry only the
                // address.
                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[0], 36, false));
                sb.Append(new string(' ', 20));
                sb.Append(PadField(ticket.SupplierName, 30, false));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[1], 36, false));
                sb.Append(new string(' ', 23));
                sb.Append(PadField(ticket.Supplierlicense, 30, false));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));

                sb.Append(PadField(dal[2], 36, false));
                sb.Append(new string(' ', 20));

                sb.Append(PadField(ticket.CustomerOrderNo, 25, false));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[3], 36, false));
                sb.Append(new string(' ', 9));
                sb.Append("\r\n");

                sb.Append(new string(' ', 3));
                sb.Append(PadField(dal[4], 36, false));
                sb.Append("\r\n");
                // Both branches end with one line break, so later rows keep their height. A null
                // code passes the != "" test and prints the label alone.
                if (ticket.SICCode != "")
                {
                    sb.Append(new string(' ', 3));
                    sb.Append(PadField("Sic Code: " + ticket.SICCode, 50, false));

                    sb.Append("\r\n");
                }
                else
                {
                    sb.Append("\r\n");
                }

                sb.Append("\r\n");
                sb.Append("\r\n");

                // The date and the time both come from the same nullable Date and are blank when
                // it has no value.
                string date = ticket.Date.HasValue ? ticket.Date.Value.ToString("dd-MM-yyyy") : "";

                sb.Append(new string(' ', 2));
                sb.Append(PadField(date, 13, false));
                sb.Append(PadField(ticket.Product, 40, false));
                sb.Append(PadField(ticket.Unit, 8, false));
                // Replace removes every ".00", so "1250.00" prints as "1250" and "12.50" is
                // unchanged. Gross and tare are cut to 7 columns, while the net weight ends the
                // row and is encoded without padding.
                sb.Append(PadField(ticket.GrossWeight.Replace(".00", ""), 7, false));
                sb.Append(PadField(ticket.TareWeight.Replace(".00", ""), 7, false));
                sb.Append(WebUtility.HtmlEncode(ticket.NetWeight.Replace(".00", "")));
                sb.Append("\r\n");

                string time = ticket.Date.HasValue ? ticket.Date.Value.ToString("HH:mm:ss") : "";

                sb.Append(new string(' ', 2));
                sb.Append(PadField(time, 13, false));
                sb.Append(PadField(ticket.ProductDescription, 40, false));

                string grossWeightType = ticket.GrossWeightType;
                string tareWeightType = ticket.TareWeightType;

                // When a weight type is "Automatic", its tally is printed instead of the type
                // text.
                grossWeightType = grossWeightType == "Automatic" ? ticket.GrossTally : ticket.GrossWeightType;
                tareWeightType = tareWeightType == "Automatic" ? ticket.TareTally : ticket.TareWeightType;

                sb.Append(PadField("Consec. N: " + grossWeightType + " " + tareWeightType,
                    30, false));
                sb.Append("\r\n");

                sb.Append(new string(' ', 15));
                sb.Append(PadField(ticket.ProductExtraDescription, 36, false));
                sb.Append("\r\n");

                // now output the notes which is bizarely split by \r\n!!!
                string[] notes = new string[3];
                // Without notes, the array holds three nulls that print blank. "\r\n" is removed
                // rather than turned into a space, so "AB\r\nCD" becomes "ABCD". SplitLines then
                // wraps the text into at most three lines of 20 and drops the rest.
                if (ticket.Notes != null)
                {
                    var notesString = ticket.Notes.Replace("\r\n", "");
                    notes = SplitLines(notesString, 20, notes.Length);
                }

                // Each note row is 3 spaces plus 20 columns. With PrintCashValues set, 42 more
                // spaces, a 6-character label and a value right-aligned in 9 end the row at column
                // 80. Any "£" is removed, and an empty value shows as "0.00".
                sb.Append(new string(' ', 3));
                sb.Append(PadField(notes[0], 20, false));

                if (ticket.PrintCashValues)
                {
                    sb.Append(new string(' ', 42));
                    sb.Append("Nett: ");
                    sb.Append(PadField(!string.IsNullOrEmpty(ticket.PaymentNett) ? ticket.PaymentNett.Replace("£", "") : "0.00", 9, true));
                }

                sb.Append("\r\n");
                sb.Append(new string(' ', 3));
                sb.Append(PadField(notes[1], 20, false)); //2

                if (ticket.PrintCashValues)
                {
                    sb.Append(new string(' ', 42));
                    sb.Append("VAT:  ");
                    sb.Append(PadField(!string.IsNullOrEmpty(ticket.PaymentVatt) ? ticket.PaymentVatt.Replace("£", "") : "0.00", 9, true));
                }

                sb.Append("\r\n");
                sb.Append(new string(' ', 3));
                sb.Append(PadField(notes[2], 20, false)); //3

                if (ticket.PrintCashValues)
                {
                    sb.Append(new string(' ', 42));
                    sb.Append("Total:");
                    sb.Append(PadField(!string.IsNullOrEmpty(ticket.PaymentGross) ? ticket.PaymentGross.Replace("£", "") : "0.00", 9, true));
                }
                sb.Append("\r\n");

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
        /// <param name="padFront">true = pad front, false</param>
        /// <returns></returns>
        private string PadField(string field, int padding, bool padFront = false)
        {
            // Null and empty both become "", so the result is all spaces.
            field = string.IsNullOrEmpty(field) ? "" : field;

            // Shorter values are padded in front (right-aligned) when padFront is true and at the
            // end otherwise. Longer ones are cut to exactly padding characters before encoding, so
            // no entity is split.
            if (field.Length < padding)
            {
                if (padFront)
                    return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
                return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            }

            return WebUtility.HtmlEncode(field.Substring(0, padding));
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
            int i = 0;
            // The result has maxLines entries, and slots that are not reached stay null.
            string[] lines = new string[maxLines];
            if (string.IsNullOrEmpty(field))
                return lines;

            if (field.StartsWith(", "))
                field = field.Substring(2);

            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            while (field.Length > 0 && i < maxLines)
            {
                // The text is cut at the last space within each maxLength window, or hard-cut if
                // there is none; leading whitespace is trimmed first, so every pass consumes text.
                // With a maxLength of 20, a 45-character note yields up to three lines, and any
                // text beyond maxLines is dropped.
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
