/*
 * Builds an HTML page that prints skip job tickets as fixed-width text and then closes its window.
 * Each job becomes a read-only textarea sized in millimetres from the settings. Its content is
 * made of blank lines and space-padded fields, so each value lands at a fixed column and line,
 * presumably to fit a pre-printed form. PadField truncates or pads every value to its width and
 * HTML-encodes it. Printing runs on page load, either through window.print or through a VBScript
 * routine that calls ExecWB on an embedded object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using static FenbeNia.SkipJobHelper;
using Zalronia.DataBase;
using System.Security.Cryptography.X509Certificates;
using static FenbeNia.RollPrinterHelper;
using System.Text;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class TXTTicket19
    {
        /// <summary>
        /// Returns the whole page as one string. With an empty list, the page has the head and
        /// print script but no ticket blocks.
        /// </summary>
        public string GetTicketText(List<SkipJobDetails> data, TextTicketSettings settings)
        {
            StringBuilder stbTicket = new StringBuilder();
            stbTicket.Append("<!DOCTYPE html>\r\n<html>");
            stbTicket.Append("\r\n");
            stbTicket.Append("<head>");
            stbTicket.Append("\r\n");

            // Doubled braces are literal CSS braces under string.Format. Placeholder 0 is the line
            // height in mm, 1 the textarea width in mm and 2 the height in mm, shared by the
            // textarea and its div. Placeholder 3 is the font size, inserted without a unit, so
            // the setting must carry its own unit.
            string styleFmt = @"<style>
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
            stbTicket.Append(string.Format(styleFmt, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // Both paths call the print command from window_onload. The window then closes after a
            // 1 ms timeout.
            var printCmd = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            var onLoadCmd = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            stbTicket.Append(string.Format(onLoadCmd, printCmd));

            if (settings.UseVbScriptPrint)
            {
                // Print() calls ExecWB on the element with id WB, using the print command and the
                // don't-prompt option, so the print dialog is skipped. It works only together with
                // the object added to the body under the same flag.
                stbTicket.Append(@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }

            stbTicket.Append("</head>\r\n");
            stbTicket.Append("<body onload=\"window_onload();\">\r\n");

            // This is the WB object that the VBScript Print routine calls. It is emitted only when
            // that routine is emitted.
            if (settings.UseVbScriptPrint)
                stbTicket.Append(@"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");

           
            // Each job gets its own div and textarea. The div's fixed height from the style sets
            // the space between tickets.
            foreach (var item in data)
            {
                stbTicket.Append("<div>\r\n");
                stbTicket.Append("<textarea readonly=\"readonly\">");
                // Nine line breaks drop the first data line to the tenth line of the textarea.
                stbTicket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                // The first line is a 2-space indent plus fields of 17, 15, 13, 10, 11 and 12
                // characters, which adds up to exactly 80 columns.
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.CustomerOrderNo, 17, 'L'));
                stbTicket.Append(PadField(item.Date, 15, 'L'));
                stbTicket.Append(PadField(item.TicketNo, 13, 'L'));
                stbTicket.Append(PadField(item.ProductCode, 10, 'L'));
                stbTicket.Append(PadField(item.SICCode, 11, 'L'));
                stbTicket.Append(PadField(item.Type, 12, 'L'));
                stbTicket.Append("\r\n\r\n");

                stbTicket.Append(new string(' ', 2));
                // The address block is two columns, delivery on the left and account on the right.
                // Each line is a 2-space indent, 25 characters, 2 spaces and 25 characters, so the
                // account text starts at column 30.
                stbTicket.Append(PadField(item.DeliveryAddressName, 25, 'L'));
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.AccountAddressName, 25, 'L'));
                stbTicket.Append("\r\n");

                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.DeliveryAddressLine1, 25, 'L'));
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.AccountAddressLine1, 25, 'L'));
                stbTicket.Append("\r\n");

                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.DeliveryAddressLine2, 25, 'L'));
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.AccountAddressLine2, 25, 'L'));
                stbTicket.Append("\r\n");

                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.DeliveryAddressLine3, 25, 'L'));
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.AccountAddressLine3, 25, 'L'));
                stbTicket.Append("\r\n");

                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.DeliveryAddressLine4, 25, 'L'));
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.AccountAddressLine4, 25, 'L'));
                stbTicket.Append("\r\n");

                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.DeliveryAddressPostcode, 25, 'L'));
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(item.AccountAddressPostcode, 25, 'L'));
                stbTicket.Append("\r\n\r\n");

                stbTicket.Append(new string(' ', 2));
                string notes1 = "";
                string notes2 = "";
                // Notes are split after 49 characters. The remainder is cut to 50 by PadField, so
                // text past character 99 is dropped. Example: for 120 characters, line one gets
                // characters 1–49, line two gets 50–99, and the last 21 are lost. Null notes print
                // as blank lines.
                if (item.Notes != null && item.Notes.Length > 49)
                {
                    notes1 = item.Notes.Substring(0, 49);
                    notes2 = item.Notes.Substring(49);
                }
                else
                {
                    notes1 = item.Notes;
                }
                stbTicket.Append(PadField(notes1, 50, 'L'));
                stbTicket.Append("\r\n");
                stbTicket.Append(new string(' ', 2));
                stbTicket.Append(PadField(notes2, 50, 'L'));
                stbTicket.Append("\r\n");

                // The EWC code sits alone at column 66, after 65 spaces.
                stbTicket.Append(new string(' ', 65));
                stbTicket.Append(PadField(item.WasteTypeEWCCode, 10, 'L'));
                stbTicket.Append("\r\n\r\n");

                stbTicket.Append(new string(' ', 10));
                stbTicket.Append(PadField(item.Vehicle, 20, 'L'));
                stbTicket.Append("\r\n\r\n");

                stbTicket.Append(new string(' ', 10));
                stbTicket.Append(PadField(item.Driver, 20, 'L'));
                stbTicket.Append("\r\n");
                // Cash sales add Net, VAT and Total lines at column 61 with two decimals. A null
                // amount prints as 0.00.
                if (item.CashSale)
                {
                    stbTicket.Append(new string(' ', 60));
                    stbTicket.Append(PadField("Net " + string.Format("{0:F2}", (item.PaymentNet.GetValueOrDefault())), 15, 'L'));
                    stbTicket.Append("\r\n");
                    stbTicket.Append(new string(' ', 60));
                    stbTicket.Append(PadField("VAT " + string.Format("{0:F2}", (item.PaymentVAT.GetValueOrDefault())), 15, 'L'));
                    stbTicket.Append("\r\n");
                    stbTicket.Append(new string(' ', 60));
                    stbTicket.Append(PadField("Total " + string.Format("{0:F2}", (item.PaymentTotal.GetValueOrDefault())), 15, 'L'));
                    stbTicket.Append("\r\n");
                    // This test is false when PaymentType has no value, so the payment label line
                    // is skipped entirely. Codes 7 and 3 both print "PAID CARD", and unlisted
                    // codes print 20 blanks.
                    if (item.PaymentType is int)
                    {
                        stbTicket.Append(new string(' ', 60));
                        switch (item.PaymentType)
                        {
                            case 7: stbTicket.Append(PadField("PAID CARD", 20, 'L')); break;
                            case 3: stbTicket.Append(PadField("PAID CARD", 20, 'L')); break;
                            case 2: stbTicket.Append(PadField("TO PAY CASH", 20, 'L')); break;
                            case 4: stbTicket.Append(PadField("TO PAY CHEQUE", 20, 'L')); break;
                            default: stbTicket.Append(PadField("", 20, 'L')); break;
                        }
                    }
                    stbTicket.Append("\r\n\r\n\r\n");
                    stbTicket.Append(new string(' ', 10));
                    // PaymentAmount is formatted with two decimals but is not padded with
                    // GetValueOrDefault like the totals above.
                    stbTicket.Append(PadField(string.Format("{0:F2}", (item.PaymentAmount)), 20, 'L'));
                }
                else
                {
                    // Non-cash tickets end with six line breaks and no payment section.
                    stbTicket.Append("\r\n");
                    stbTicket.Append("\r\n");
                    stbTicket.Append("\r\n");
                    stbTicket.Append("\r\n\r\n\r\n");
                }

                stbTicket.Append("</textarea>");
                stbTicket.Append("</div>\r\n");
            }

            stbTicket.Append(@"</body>");
            stbTicket.Append("\r\n");
            stbTicket.Append("</html>");
            stbTicket.Append("\r\n");

            return stbTicket.ToString();
        }


        /// <summary>
        /// Pads to exactly padding characters before encoding: 'L' appends spaces, 'R' prepends
        /// them, and any other value centres. HTML-encoding the padded text stops ticket data from
        /// closing the textarea. The browser shows each entity as one character, so the column
        /// widths still hold.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            // A value as long as the width or longer is cut to the width, so each field's width is
            // never exceeded.
            if (field.Length >= padding)
                return HttpUtility.HtmlEncode(field.Substring(0, padding));
            else
                if (align == 'L')
                return HttpUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R')
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else
            {
                // For centring, the odd space goes on the left. Example: "AB" at width 7 gives
                // padDiv 2, so the text becomes "AB  " and 3 spaces are added in front.
                var padDiv = (padding - field.Length) / 2;
                field += new string(' ', padDiv);
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }
        /// <summary>
        /// Wraps text into at most maxLines pieces of at most maxLength characters each. It drops a
        /// leading ", " and turns every line break into a space first. Slots that are not filled
        /// stay null, and text beyond maxLines is dropped.
        /// </summary>
        private String[] SplitLines(string field, int maxLength, int maxLines)
        {
            var i = 0;
            string[] array = new string[maxLines];

            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && i < maxLines)
            {
                var str = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    array[i] = str;
                    field = "";
                }
                else
                {
                    // A piece that would overflow is cut back to its last space, and the rest
                    // continues on the next line. Example: "ab cd ef" with maxLength 5 yields
                    // "ab", then "cd ef". A window with no space is cut hard at maxLength.
                    array[i] = str.Contains(' ') ? str.Substring(0, str.LastIndexOf(' ')) : str;
                    field = field.Substring(array[i].Length).TrimStart();
                }
                ++i;
            }
            return array;
        }
    }
}
