/*
 * Builds one HTML page that holds a read-only textarea for each skip job, lays out job, address,
 * notes, vehicle, driver and payment text in fixed-width columns made of spaces and blank lines,
 * then prints the page on load and closes the window. GetTicketText builds the whole page and
 * passes every field through PadField, which fixes its width and HTML-encodes it. Page size and
 * font come from the settings, and UseVbScriptPrint chooses between the browser print call and a
 * VBScript routine that drives an embedded object.
 */
using static FenbeNia.RollPrinterHelper;
using static FenbeNia.SkipJobHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class TXTTicket18
    {
        /// <summary>
        /// Each job in data becomes one div and textarea, and an empty list gives a page with no
        /// tickets. Where text lands depends only on counts of spaces and line breaks, so changing
        /// one width or margin moves every later column on that row.
        /// </summary>
        public string GetTicketText(List<SkipJobDetails> data, TextTicketSettings settings) {
            StringBuilder strbld = new StringBuilder();

            strbld.Append("<!DOCTYPE html>\r\n<html>");
            strbld.Append("\r\n");
            strbld.Append("<head>");
            strbld.Append("\r\n");
            // Verbatim format template: doubled braces are literal CSS braces. {0} is the line
            // height in mm and is used three times, {1} and {2} are width and height in mm, and
            // {3} is inserted with no unit, so the font size setting must carry its own.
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
            strbld.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // Print() exists only in the VBScript block appended below under the same flag, so
            // both checks must stay in step.
            string printmethod = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            // The window closes 1 ms after the print call returns, so the print must be issued
            // synchronously inside window_onload.
            string script = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            strbld.Append(string.Format(script, printmethod));

            if (settings.UseVbScriptPrint)
            {
                // Calls ExecWB on the object with id WB, passing print command 6 and option 2, so
                // the print dialog is not shown.
                strbld.Append(@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }

            strbld.Append("</head>\r\n");

            strbld.Append("<body onload=\"window_onload();\">\r\n");

            // This is the WB object that the VBScript Print routine refers to, so it is added only
            // when that script is present.
            if (settings.UseVbScriptPrint)
                strbld.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");

            foreach(SkipJobDetails j in data) {
                strbld.Append("<div>\r\n");
                strbld.Append("<textarea readonly=\"readonly\">");

                // Nine blank lines push the first row down the ticket.
                strbld.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                // First row: a 2-space margin, then columns of 17, 15, 13, 10, 11 and 12
                // characters, which comes to 80 characters.
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.CustomerOrderNo, 17, 'L'));
                strbld.Append(PadField(j.Date, 15, 'L'));
                strbld.Append(PadField(j.TicketNo, 13, 'L'));
                strbld.Append(PadField(j.ProductCode, 10, 'L'));
                strbld.Append(PadField(j.SICCode, 11, 'L'));
                strbld.Append(PadField(j.Type, 12, 'L'));
                strbld.Append("\r\n\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.DeliveryAddressName, 25, 'L'));
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.AccountAddressName, 25, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.DeliveryAddressLine1, 25, 'L'));
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.AccountAddressLine1, 25, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.DeliveryAddressLine2, 25, 'L'));
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.AccountAddressLine2, 25, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.DeliveryAddressLine3, 25, 'L'));
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.AccountAddressLine3, 25, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.DeliveryAddressLine4, 25, 'L'));
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.AccountAddressLine4, 25, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.DeliveryAddressPostcode, 25, 'L'));
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(j.AccountAddressPostcode, 25, 'L'));

                strbld.Append("\r\n\r\n");
                strbld.Append(new string(' ', 2));
                string l1 = "";
                string l2 = "";
                // Notes longer than 49 characters are split at character 49 with no word break.
                // The rest is then cut to 50 by PadField, so a 120-character note shows 49 plus 50
                // characters and loses the last 21. Null notes leave l1 null, which PadField turns
                // into blanks.
                if (j.Notes != null && j.Notes.Length > 49)
                {
                    l1 = j.Notes.Substring(0, 49);
                    l2 = j.Notes.Substring(49);
                }
                else
                {
                    l1 = j.Notes;
                }
                strbld.Append(PadField(l1, 50, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 2));
                strbld.Append(PadField(l2, 50, 'L'));

                strbld.Append("\r\n");
                // The EWC code starts at column 66, after 65 spaces.
                strbld.Append(new string(' ', 65));
                strbld.Append(PadField(j.WasteTypeEWCCode, 10, 'L'));
                strbld.Append("\r\n\r\n");

                strbld.Append(new string(' ', 10));
                strbld.Append(PadField(j.Vehicle, 20, 'L'));
                strbld.Append("\r\n\r\n");
                strbld.Append(new string(' ', 10));
                strbld.Append(PadField(j.Driver, 20, 'L'));

                strbld.Append("\r\n");
                strbld.Append(new string(' ', 60));
                // Missing amounts print as 0.00, and the current culture's number format is used.
                // The label and value share 15 characters, so "Total 1234567.89" (16 characters)
                // loses its last digit.
                strbld.Append(PadField("Net " + string.Format("{0:F2}", j.PaymentNet.GetValueOrDefault()), 15, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 60));
                strbld.Append(PadField("VAT " + string.Format("{0:F2}", j.PaymentVAT.GetValueOrDefault()), 15, 'L'));
                strbld.Append("\r\n");
                strbld.Append(new string(' ', 60));
                strbld.Append(PadField("Total " + string.Format("{0:F2}", j.PaymentTotal.GetValueOrDefault()), 15, 'L'));
                strbld.Append("\r\n");

                // With no payment type the status line is left out entirely. Codes 7 and 3 both
                // print PAID CARD, 2 and 4 print cash and cheque, and any other code prints 20
                // blanks.
                if(j.PaymentType.HasValue) {
                    strbld.Append(new string(' ', 60));
                    switch (j.PaymentType)
                    {
                        case 7:
                            strbld.Append(PadField("PAID CARD", 20, 'L'));
                            break;
                        case 3:
                            strbld.Append(PadField("PAID CARD", 20, 'L'));
                            break;
                        case 2:
                            strbld.Append(PadField("TO PAY CASH", 20, 'L'));
                            break;
                        case 4:
                            strbld.Append(PadField("TO PAY CHEQUE", 20, 'L'));
                            break;
                        default:
                            strbld.Append(PadField("", 20, 'L'));
                            break;
                    }
                }

                strbld.Append("\r\n\r\n\r\n");

                strbld.Append(new string(' ', 10));
                // The textarea closes straight after this field, so the ticket text has no
                // trailing line break.
                strbld.Append(PadField(string.Format("{0:F2}", j.PaymentAmount), 20, 'L'));
                strbld.Append("</textarea>");
                strbld.Append("</div>\r\n");
            }
            strbld.Append("</body>");
            strbld.Append("\r\n");

            strbld.Append("</html>");
            strbld.Append("\r\n");

            return strbld.ToString();
        }

        /// <summary>
        /// Null or empty input becomes all spaces, and text at or over the width is cut to it. 'L'
        /// pads on the right and 'R' on the left. Any other value centres: "ab" at width 6 gets 2
        /// trailing spaces, then 2 leading ones, giving "  ab  ". Encoding happens after padding,
        /// so characters such as &amp; grow in the HTML source but still show at the set width.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L') {
            field = String.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L')
                return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else {
                int pad = (padding - field.Length) / 2;
                field = field + new string(' ', pad);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        /// <summary>
        /// Removes a leading ", ", turns line breaks into spaces, trims, then fills up to maxLines
        /// entries, breaking each at the last space within maxLength. For "abc def ghi" with
        /// maxLength 8 this gives "abc def", then "ghi". Slots left unfilled stay null, and text
        /// beyond maxLines is dropped.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines) {
            int line = 0;
            string[] lines = new string[maxLines];
            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && line < maxLines) {
                string part = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength) {
                    lines[line] = part;
                    field = "";
                }
                else {
                    // A chunk with no space is cut hard at maxLength. Because the text was
                    // trimmed, a chunk never starts with a space, so the break never gives an
                    // empty line.
                    if (part.Contains(' '))
                        lines[line] = part.Substring(0, part.LastIndexOf(' '));
                    else
                        lines[line] = part;
                    field = field.Substring(lines[line].Length).TrimStart();
                }
                line++;
            }
            return lines;
        }
    }
}
