/*
 * Builds an HTML page that prints a set of weighbridge tickets as fixed-width plain text, one
 * read-only textarea per ticket, then prints and closes itself when it loads. GetTicketText writes
 * the page head: a style block sized from the settings, and a print script that uses either the
 * browser's print call or a VBScript WebBrowser command. It then lays out each ticket row by row.
 * Every field goes through PadField, which cuts or pads it to an exact width and HTML-encodes it.
 * Long product descriptions are split with SplitLines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket22
    {
        /// <summary>
        /// Returns the whole page as one string; an empty list yields a head and an empty body.
        /// Column positions rest entirely on the space counts and field widths below, so changing
        /// any width moves every column to its right.
        /// </summary>
        public string GetTicketText(List<FenbeNia.RollPrinterHelper.PdfTicket> data, FenbeNia.RollPrinterHelper.TextTicketSettings settings)
        {
            StringBuilder ret = new StringBuilder();
            
            ret.Append("<html>");
            ret.Append(@"
");
            ret.Append(@"<head>");
            ret.Append(@"
");
            // In this composite format string, doubled braces are literal CSS braces. {0} (line
            // height) is used in three rules, and {2} (height) sizes both the textarea and the
            // div. Every value except {3} gets "mm" appended, so FontSize must carry its own CSS
            // unit.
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
            ret.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // The chosen call runs from window_onload. With UseVbScriptPrint it calls the VBScript
            // Print sub defined below, which needs the WB object written into the body.
            string strPrint = settings.UseVbScriptPrint ? "Print();" : "window.print();";

            // After printing, the window is closed by a 1 ms timeout. The timeout lets the print
            // call return before the window closes.
            string strScript = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            ret.Append(string.Format(strScript, strPrint));
            
            if (settings.UseVbScriptPrint)
            {
                // ExecWB is called with the print command and option 2 (do not prompt), so this
                // path prints without showing a dialog.
                ret.Append(@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }         

            ret.Append(@"</head>
");
            ret.Append(@"<body onload=""window_onload();"">
");
            // Guarded by the same flag as the VBScript block, because Print() refers to this
            // object by its id WB. The two must be emitted together.
            if (settings.UseVbScriptPrint)
                ret.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");

            foreach (var ticket in data)
            {
                ret.Append(@"<textarea readonly=""readonly"">");
                // These leading line breaks are part of the vertical layout that places text on
                // the printed form.
                ret.Append(@"



");
                // This row is always ended below, even when there is no skip-ticket number, so the
                // lines under it stay in place. The text is right-aligned in a 27-wide field after
                // 50 spaces.
                if (!string.IsNullOrEmpty(ticket.SkipTicketNo))
                {
                    ret.Append(new String(' ', 50));
                    ret.Append(PadField("Skip Ticket " + ticket.SkipTicketNo, 27, 'R'));
                }
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField("WEIGHBRIDGE TICKET", 30, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(ticket.TicketNo, 20, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField("SIC Code " + ticket.SICCode, 20, 'L'));
                ret.Append(@"
");
                // The 50-space indent is written even without a material ticket number, leaving an
                // otherwise blank line.
                ret.Append(new String(' ', 50));
                if (!string.IsNullOrEmpty(ticket.MaterialTicketNo))
                {
                    ret.Append(PadField("Material Ticket " + ticket.MaterialTicketNo, 30, 'L'));
                }
                ret.Append(@"

");
                // Holds the non-empty delivery parts packed upward with no gaps; with an empty
                // Line1, for example, Line2 lands in slot 1. At most six slots are used, and
                // unused ones stay null, which PadField prints as blanks.
                String[] deliveryAddress = new String[7];
                int dIndex = 0;
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                {
                    deliveryAddress[dIndex] = ticket.DeliveryAddressName;
                    dIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                {
                    deliveryAddress[dIndex] = ticket.DeliveryAddressLine1;
                    dIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                {
                    deliveryAddress[dIndex] = ticket.DeliveryAddressLine2;
                    dIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                {
                    deliveryAddress[dIndex] = ticket.DeliveryAddressLine3;
                    dIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                {
                    deliveryAddress[dIndex] = ticket.DeliveryAddressPostcode;
                    dIndex++;
                }
                // For orders the contact line is always added, even if both contact values are
                // empty.
                if (ticket.IsOrder)
                {
                    deliveryAddress[dIndex] = string.Format("{0} {1}", ticket.DeliveryAddressContactName, ticket.DeliveryAddressContactTel);
                    dIndex++;
                }

                // Same packing as the delivery lines, over up to six account parts in a seven-slot
                // array.
                String[] accountAddress = new String[7];
                int aIndex = 0;
                if (!string.IsNullOrEmpty(ticket.AccountName))
                {
                    accountAddress[aIndex] = ticket.AccountName;
                    aIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine1))
                {
                    accountAddress[aIndex] = ticket.AccountAddressLine1;
                    aIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine2))
                {
                    accountAddress[aIndex] = ticket.AccountAddressLine2;
                    aIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine3))
                {
                    accountAddress[aIndex] = ticket.AccountAddressLine3;
                    aIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine4))
                {
                    accountAddress[aIndex] = ticket.AccountAddressLine4;
                    aIndex++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressPostcode))
                {
                    accountAddress[aIndex] = ticket.AccountAddressPostcode;
                    aIndex++;
                }

                // Account and delivery addresses print side by side, each 27 wide after a 3-space
                // gap, for seven rows.
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[0], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[0], 27, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[1], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[1], 27, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[2], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[2], 27, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[3], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[3], 27, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[4], 27, 'L'));
                ret.Append(new String(' ', 3));
                // On the fifth row the delivery column is split so the total width stays 27. That
                // is 12 characters of address, 2 spaces, and DeliveryAddressNo right-aligned in
                // 13.
                ret.Append(PadField(deliveryAddress[4], 12, 'L'));
                ret.Append(new String(' ', 2));
                ret.Append(PadField(ticket.DeliveryAddressNo, 13, 'R'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[5], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[5], 27, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(accountAddress[6], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[6], 27, 'L'));
                ret.Append(@"

");
                ret.Append(new String(' ', 4));
                // The format string begins with a space, so the result is 11 characters (a space
                // plus dd-MM-yyyy), exactly the field width.
                ret.Append(PadField(String.Format("{0: dd-MM-yyyy}", ticket.Date), 11, 'L'));
                ret.Append(new String(' ', 28));
                ret.Append(PadField("Tare       Gross", 20, 'L'));
                ret.Append(@"
");

                int ln = 0;         // Count tickets lines printed to calculate tht new lines proper.
                int line = 0;
                int tickets = ticket.TicketItems.Count;
                String[] desc = null;
                // The inner foreach raises line once per item, so after one pass line equals the
                // item count and the while ends. With no items the body never runs.
                while (line < tickets)
                {
                    // Iterate the collection using foreach.
                    foreach (var ticketItem in ticket.TicketItems)
                    {
                        ret.Append(new String(' ', 3));
                        string tare = "";
                        string gross = "";
                        string net = "";
                        // For LOAD units the three weight columns stay blank.
                        if (ticketItem.Unit != "LOAD")
                        {
                            // Every ".00" in the value is removed, so "1250.00" prints as "1250".
                            tare = !string.IsNullOrEmpty(ticketItem.TareWeight) ? ticketItem.TareWeight.Replace(".00", "") : "";
                            gross = !string.IsNullOrEmpty(ticketItem.GrossWeight) ? ticketItem.GrossWeight.Replace(".00", "") : "";
                            net = !string.IsNullOrEmpty(ticketItem.NetWeight) ? ticketItem.NetWeight.Replace(".00", "") : "";
                        }

                        // Descriptions longer than the 11-wide column take two printed lines,
                        // which adds 2 to ln rather than 1.
                        if (ticketItem.ProductDescription.Length > 11)
                        {
                            // Only desc[0] is used here. For example, "Mixed Construction Waste"
                            // gives "Mixed", because the cut falls at the last space within the
                            // first 11 characters.
                            desc = SplitLines(ticketItem.ProductDescription, 11, 2);
                            ret.Append(PadField(desc[0], 11, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticket.CustomerOrderNo, 12, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticketItem.EWCCode, 8, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticketItem.Unit, 4, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(tare, 9, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(gross, 9, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(net, 9, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticketItem.Quantity, 5, 'L'));
                            ret.Append(@"
");
                            ret.Append(new String(' ', 3));
                            string descRest = ticketItem.ProductDescription.Replace("\n", " ");
                            // The second line is found by locating the first piece in the
                            // description, with newlines turned into spaces, and taking everything
                            // after it. This gives "Construction Waste" in the example above. If
                            // desc[0] is null, the empty string matches at index 0 and the whole
                            // description is kept.
                            descRest = descRest.Substring(descRest.IndexOf(desc[0] ?? "", StringComparison.Ordinal) + (desc[0] ?? "").Length).Trim();
                            // The continuation line can hold up to 40 characters, so it can show
                            // more than the 11-wide second piece SplitLines would give.
                            ret.Append(PadField(descRest, 40, 'L'));
                            ln += 2;
                        }
                        else
                        {
                            ret.Append(PadField(ticketItem.ProductDescription, 11, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticket.CustomerOrderNo, 12, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticketItem.EWCCode, 8, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticketItem.Unit, 4, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(tare, 9, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(gross, 9, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(net, 9, 'L'));
                            ret.Append(new String(' ', 1));
                            ret.Append(PadField(ticketItem.Quantity, 5, 'L'));
                            ln++;
                        }
                        ret.Append(@"
");
                        line++;
                    }
                }
                // The item block is padded to four lines in total: ln of 1 adds three line breaks,
                // 2 adds two, 3 adds one. With 0 lines, or 4 or more, nothing is added, so the
                // footer position depends on the item count.
                switch (ln)        // Fill empty lines.
                {
                    case 1:
                        {
                            ret.Append(@"


");
                            break;
                        }
                    case 2:
                        {
                            ret.Append(@"

");
                            break;
                        }
                    case 3:
                        {
                            ret.Append(@"
");
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                ret.Append(new String(' ', 3));
                ret.Append(PadField(ticket.WBNotes, 52, 'L'));
                ret.Append(new String(' ', 2));
                // The pound sign is replaced by a space, not removed, so the amount keeps its
                // length within the 20-wide field.
                ret.Append(PadField((ticket.PrintCashValues && ticket.PaymentNett != null) ? "Nett :" + ticket.PaymentNett.Replace('£', ' ') : "", 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 10));
                // Only the last 8 characters of the time values are shown. A non-empty value
                // shorter than 8 characters makes Substring throw.
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.TimeOnSite) ? ticket.TimeOnSite.Substring(ticket.TimeOnSite.Length - 8) : "", 20, 'L'));
                ret.Append(new String(' ', 5));
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.TimeOffSite) ? ticket.TimeOffSite.Substring(ticket.TimeOffSite.Length - 8) : "", 20, 'L'));
                ret.Append(new String(' ', 2));
                ret.Append(PadField((ticket.PrintCashValues && ticket.PaymentVatt != null) ? "Vat  :" + ticket.PaymentVatt.Replace('£', ' ') : "", 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 57));
                ret.Append(PadField((ticket.PrintCashValues && ticket.PaymentGross != null) ? "Gross:" + ticket.PaymentGross.Replace('£', ' ') : "", 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 10));
                ret.Append(PadField(ticket.Vehicle, 15, 'L'));
                ret.Append(new String(' ', 32));
                ret.Append(PadField(ticket.PrintCashValues ? ticket.PaymentMethod : "", 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 30));
                // The received amount is printed whether or not PrintCashValues is set.
                ret.Append(PadField(ticket.PaymentReceived != null ? ticket.PaymentReceived.Replace('£', ' ') : "", 20, 'L'));
                ret.Append(new String(' ', 7));
                // With a null PaymentCreditAuthNo the label is still printed on its own.
                ret.Append(PadField(ticket.PrintCashValues ? "Auth Code: " + ticket.PaymentCreditAuthNo : "", 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 10));
                ret.Append(PadField(ticket.Driver, 15, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 5));


                // The trailing line breaks are inside the textarea, before it is closed, and end
                // each ticket's text.
                ret.Append(@"


");
                ret.Append(@"</textarea>");
            
            }
            
            ret.Append(@"</body>");
            ret.Append(@"
");
            ret.Append(@"</html>");

            return ret.ToString();
        }

        /// <summary>
        /// Widths are counted before HTML-encoding, so the encoded markup can be longer than
        /// padding while the textarea still displays exactly padding characters. For example,
        /// "A&amp;B" padded to 5 becomes "A&amp;amp;B" plus two spaces. Null or empty input becomes
        /// all spaces.
        /// </summary>
        private String PadField(String field, int padding, char align = 'L')
        {
            field = String.IsNullOrEmpty(field) ? "" : field;
            // Text at or over the width is cut to the first padding characters, with no alignment
            // applied.
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            if (align == 'L')
                return WebUtility.HtmlEncode(field + new String(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new String(' ', padding - field.Length) + field);

            // Any align value other than 'L' or 'R' centres the text, with the extra space going
            // on the left. For example, "AB" in 7 gets 2 spaces after it and the remaining 3
            // before it, giving "   AB  ".
            int leftPadding = (padding - field.Length) / 2;
            field += new String(' ', leftPadding);
            return WebUtility.HtmlEncode(new String(' ', padding - field.Length) + field);
        }

        /// <summary>
        /// Strips trailing zeros after a decimal point, then a bare trailing point. So "12.500"
        /// becomes "12.5" and "12.00" becomes "12", while "100" has no point and is left as is.
        /// Null input throws.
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
        /// Returns exactly maxLines entries, with null for lines not filled, and an all-null array
        /// for null or empty input. Text beyond maxLines lines is dropped.
        /// </summary>
        private String[] SplitLines(String field, int maxLength, int maxLines = 2)
        {
            int line = 0;
            String[] lines = new String[maxLines];

            if (String.IsNullOrEmpty(field))
                return lines;

            // A leading ", " is removed, and line breaks become spaces before splitting, so the
            // pieces can differ from the raw field.
            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            // If the rest fits, it is stored and the loop stops because the field is now empty.
            // Otherwise the chunk is cut at its last space, or hard-cut at maxLength when it has
            // none.
            while (field.Length > 0 && line < maxLines)
            {
                string chunk = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    lines[line] = chunk;
                    field = "";
                    continue;
                }
                // The field is trimmed and restarted without leading spaces, so a space found in
                // the chunk is never at index 0 and each stored piece is non-empty. This keeps the
                // loop moving forward. For example, "Construction Waste" at 11 hard-cuts to
                // "Constructio".
                lines[line] = chunk.Contains(' ') ? chunk.Substring(0, chunk.LastIndexOf(' ')) : chunk;
                field = field.Substring(lines[line].Length).TrimStart();
                line++;
            }

            return lines;
        }
    }
}
