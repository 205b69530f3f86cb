/*
 * Builds one HTML page as a string: a style block sized from the settings, a script that prints on
 * load and then closes the window, and one readonly textarea per ticket laid out in fixed-width
 * text columns. GetTicketText walks the tickets in list order and sends nearly every value through
 * PadField, which cuts or pads it to an exact width and then HTML-encodes it. When
 * UseVbScriptPrint is set, the page also gets a VBScript Print sub and a hidden WB object, and
 * window_onload calls that sub instead of window.print. Both pieces are written under the same
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Renders tickets in a second roll-printer layout: a site heading, a vehicle/date line,
    /// delivery address rows with labelled waste and weight details beside them, and optional cash
    /// values.
    /// </summary>
    public class TXTTicket24
    {
        /// <summary>
        /// An empty list still gives a full page that prints, just with no textareas. A null list
        /// or null settings throws before any HTML is returned, because the code reads from both
        /// without checking them.
        /// </summary>
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            StringBuilder ret = new StringBuilder();

            ret.Append("<html>");
            ret.Append(@"
");
            ret.Append(@"<head>");
            ret.Append(@"
");
            // The braces are doubled for string.Format, just as in the page style above.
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
            // The settings values go into the CSS as they format, with no units added and no
            // escaping. LineHeight, TextAreaWidth and TextAreaHeight get "mm" from the template,
            // but FontSize is inserted bare.
            ret.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            string strPrint = settings.UseVbScriptPrint ? "Print();" : "window.print();";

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
                // Prints through the WB object without a prompt. This must stay paired with the
                // object tag written under the same condition.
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
            // The object is zero-sized, so it takes no space on the page but can still be found by
            // its id when the VBScript Print sub runs.
            if (settings.UseVbScriptPrint)
                ret.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");

            foreach (var ticket in data)
            {
                ret.Append(@"<textarea readonly=""readonly"">");
                // The line breaks inside these verbatim literals take the source file's own line
                // endings, so the ticket text follows whatever endings this file is saved with.
                ret.Append(@"



");
                // The heading starts at column 30 and is cut or padded to 28 characters, with one
                // space and the 20-character type after it.
                ret.Append(new String(' ', 30));
                string outletCode = "";
                // The code is trimmed, and null is treated as empty, which falls to the plain
                // heading.
                if (ticket.OutletActivityCode != null)
                    outletCode = ticket.OutletActivityCode.Trim();
                // Matching is exact and case-sensitive after trimming, so "I" and "W" give the
                // Waste In heading, "O" and "R" give Waste Out, and a lowercase "i" falls to the
                // plain heading.
                switch (outletCode)
                {
                    case "I":
                    case "W":
                        ret.Append(PadField("Eastbrook - Waste In", 28, 'L'));
                        break;
                    case "O":
                    case "R":
                        ret.Append(PadField("Eastbrook - Waste Out", 28, 'L'));
                        break;
                    default:
                        ret.Append(PadField("Eastbrook", 28, 'L'));
                        break;
                }
                ret.Append(new String(' ', 1));
                ret.Append(PadField(ticket.Type.ToString(), 20, 'L'));
                ret.Append(@"

");
                // The columns on this row are 15 + 10 + 9 + 10 + 6 + 10 + 8 + 10, so the ticket
                // number ends at column 78.
                ret.Append(new String(' ', 15));
                ret.Append(PadField(ticket.CustomerOrderNo, 10, 'L'));
                ret.Append(new String(' ', 9));
                ret.Append(PadField(ticket.Vehicle, 10, 'L'));
                ret.Append(new String(' ', 6));
                // Date.ToString() follows the current culture, and the result is cut to 10
                // characters, so any time part is usually lost.
                ret.Append(PadField(ticket.Date.ToString(), 10, 'L'));
                ret.Append(new String(' ', 8));
                ret.Append(PadField(ticket.TicketNo, 10, 'L'));
                ret.Append(@"

");
                // The delivery lines are compacted into six slots. At most six can be filled, and
                // empty slots print as blank columns, so the six rows below always line up.
                String[] deliveryAddress = new String[6];
                int dIndex = 0;
                // The check is on AccountName, but the value stored is AccountAddressName. A null
                // AccountAddressName still takes slot 0 and prints as a blank 27-character column.
                if (!string.IsNullOrEmpty(ticket.AccountName))
                {
                    deliveryAddress[dIndex] = ticket.AccountAddressName;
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
                // For orders the contact line is always added, even when both name and phone are
                // empty.
                if (ticket.IsOrder)
                {
                    // string.Format turns null parts into empty text, so the row still has the
                    // separating space. At most five address lines plus this contact line are
                    // added, so dIndex never goes past 6.
                    deliveryAddress[dIndex] = string.Format("{0} {1}", ticket.DeliveryAddressContactName, ticket.DeliveryAddressContactTel);
                    dIndex++;
                }

                // The account address is collected into at most five slots.
                String[] accountAddress = new String[6];
                int aIndex = 0;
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

                // Each address row is 3 + 27 + 3 = 33 characters before the right-hand details
                // start. This is why the Net, cash and Location rows below start with a 33-space
                // indent.
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[0], 27, 'L'));
                ret.Append(new String(' ', 3));
                // The labels are appended without padding, so each row's alignment depends on the
                // literal label length plus the spacing that follows.
                ret.Append("Waste Type:");
                // Each label plus its spacer comes to 16 characters ("Waste Type:" is 11 + 5,
                // "Container Type:" is 15 + 1, "Haulier Reg No:" is 15 + 1). So these three values
                // start at column 49.
                ret.Append(new String(' ', 5));
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.Product)? ticket.Product: "N/A", 8, 'L'));
                ret.Append(new String(' ', 3));
                // No spacer follows "EWC Code:" or "SIC Code:", so their values print straight
                // after the colon.
                ret.Append("EWC Code:");
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.EWCCode) ? ticket.EWCCode : "N/A", 10, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[1], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append("Container Type:");
                ret.Append(new String(' ', 1));
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.UnitOfSaleDesc) ? ticket.UnitOfSaleDesc : "N/A", 8, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append("SIC Code:");
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.SICCode) ? ticket.SICCode : "N/A", 8, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[2], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append("Haulier Reg No:");
                ret.Append(new String(' ', 1));
                ret.Append(PadField(!string.IsNullOrEmpty(ticket.CarrierReg) ? ticket.CarrierReg : "N/A", 10, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                // This row has only the address column; the right side stays blank.
                ret.Append(PadField(deliveryAddress[3], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[4], 27, 'L'));
                ret.Append(new String(' ', 3));
                // Gross, Tare and Net each take 14 characters for label plus spacing (6 + 8, 5 +
                // 9, 4 + 10). Their values all start at column 47. The weights print as given,
                // with no decimal trimming.
                ret.Append("Gross:");
                ret.Append(new String(' ', 8));
                ret.Append(PadField(ticket.GrossWeight, 10, 'L'));
                ret.Append(new String(' ', 3));
                // The weighing date-time uses the culture's default format and is cut to 20
                // characters.
                ret.Append(PadField(ticket.GrossWeightDateTime.ToString(), 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 3));
                ret.Append(PadField(deliveryAddress[5], 27, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append("Tare:");
                ret.Append(new String(' ', 9));
                ret.Append(PadField(ticket.TareWeight, 10, 'L'));
                ret.Append(new String(' ', 3));
                ret.Append(PadField(ticket.TareWeightDateTime.ToString(), 20, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 33));
                ret.Append("Net:");
                ret.Append(new String(' ', 10));
                ret.Append(PadField(ticket.NetWeight, 10, 'L'));
                ret.Append(@"

");
                // The spacers are appended even when the labels are empty, so the row keeps its
                // position when cash values are hidden.
                ret.Append(new String(' ', 33));
                // Heading positions: Nett starts at column 33, VAT at 33 + 4 + 5 = 42, and Gross
                // at 42 + 3 + 5 = 50.
                ret.Append(ticket.PrintCashValues?"Nett":"");
                ret.Append(new String(' ', 5));
                ret.Append(ticket.PrintCashValues ? "VAT" : "");
                ret.Append(new String(' ', 5));
                ret.Append(ticket.PrintCashValues ? "Gross" : "");
                ret.Append(@"
");

                ret.Append(new String(' ', 33));
                // Here '£' is removed rather than replaced with a space, so the value is one
                // character shorter before padding. The 7/6/8 widths line up under the
                // Nett/VAT/Gross headings.
                ret.Append(PadField(ticket.PrintCashValues && ticket.PaymentNett != null ? ticket.PaymentNett.Replace("£", "") : "", 7, 'L'));
                ret.Append(new String(' ', 2));
                ret.Append(PadField(ticket.PrintCashValues && ticket.PaymentVatt != null ? ticket.PaymentVatt.Replace("£", "") : "", 6, 'L'));
                ret.Append(new String(' ', 2));
                ret.Append(PadField(ticket.PrintCashValues && ticket.PaymentGross != null ? ticket.PaymentGross.Replace("£", "") : "", 8, 'L'));
                ret.Append(@"
");
                ret.Append(new String(' ', 33));
                ret.Append("Location:");
                ret.Append(new String(' ', 1));
                // Area is cut to 10 characters like the other short fields.
                ret.Append(PadField(ticket.Area, 10, 'L'));

                // The textarea is closed directly after Location, with no trailing newline.
                ret.Append(@"</textarea>");

            }

            ret.Append(@"</body>");
            ret.Append(@"
");
            ret.Append(@"</html>");

            return ret.ToString();
        }

        /// <summary>
        /// Null and empty both become "". Text at or over the width is cut, never wrapped. 'L' pads
        /// on the right, 'R' pads on the left, and any other character centres the text. A negative
        /// padding makes Substring throw.
        /// </summary>
        private String PadField(String field, int padding, char align = 'L')
        {
            field = String.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            if (align == 'L')
                return WebUtility.HtmlEncode(field + new String(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new String(' ', padding - field.Length) + field);

            // When centring, the smaller half of the spare space goes after the text and the rest
            // goes in front. For example, "ab" at width 7 gets 2 trailing spaces, then 3 in front,
            // giving "   ab  ".
            int leftPadding = (padding - field.Length) / 2;
            field += new String(' ', leftPadding);
            return WebUtility.HtmlEncode(new String(' ', padding - field.Length) + field);
        }

        private string TrimTrailingDecimalZeros(string field)
        {
            // Zeros are stripped only while a '.' is present, so "12.500" becomes "12.5" and
            // "12.00" becomes "12". "100" has no dot and stays as it is. A null field throws.
            while (field.Contains('.') && field.EndsWith("0"))
                field = field.Substring(0, field.Length - 1);
            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);
            return field;
        }

        /// <summary>
        /// Each line is at most maxLength characters, and at most maxLines lines are kept (two by
        /// default). Unfilled entries stay null, and text after the last kept line is dropped.
        /// </summary>
        private String[] SplitLines(String field, int maxLength, int maxLines = 2)
        {
            int line = 0;
            String[] lines = new String[maxLines];

            if (String.IsNullOrEmpty(field))
                return lines;

            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            while (field.Length > 0 && line < maxLines)
            {
                // The chunk is the first maxLength characters. When the rest of the text fits, it
                // becomes the final line, and continue ends the loop because field is now empty.
                string chunk = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    lines[line] = chunk;
                    field = "";
                    continue;
                }
                // The break is at the last space within the first maxLength characters, so a word
                // ending exactly at the limit can still move down. With width 9, "abcd efgh ij"
                // gives "abcd", then "efgh ij". A chunk with no space is hard-cut.
                lines[line] = chunk.Contains(' ') ? chunk.Substring(0, chunk.LastIndexOf(' ')) : chunk;
                // The cut text is removed by its length and leading spaces are trimmed, so the
                // next line never starts with the separating space.
                field = field.Substring(lines[line].Length).TrimStart();
                line++;
            }

            return lines;
        }
    }
}
