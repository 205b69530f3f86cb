/*
 * Builds one HTML page that prints itself, with each job as a read-only textarea holding a
 * fixed-width text ticket sized by the caller's TextTicketSettings. GetTicketText first writes the
 * head, with the settings filled into the stylesheet and a script that prints on load and then
 * closes the window. It then appends one div per job. Each data value goes through PadField, which
 * fixes its width by padding or truncating and then HTML-encodes it, so column positions depend
 * only on the widths in the calls.
 */
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.RollPrinterHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class TXTVehicleScheduleTicketsReport18
    {
        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<!DOCTYPE html>\r\n<html>");
            builder.Append("\r\n");
            builder.Append("<head>");
            builder.Append("\r\n");
            // Literal CSS braces are doubled because the text goes through string.Format. {0} is
            // the line height used for body, textarea and div; {1} and {2} are the width and
            // height in millimetres; {3} is the font size, inserted with no unit added.
            string styleSheet = "<style>\r\n    body {{\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: {0}mm;\r\n    }}\r\n\r\n    textarea {{\r\n        width: {1}mm;\r\n        height: {2}mm;\r\n        line-height: {0}mm;\r\n        background-color: white;\r\n        color: black;\r\n        border: none;\r\n        font-size: {3};\r\n        margin: 0;\r\n        padding: 0;\r\n        overflow: auto;\r\n    }}\r\n\r\n    div {{\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: {0}mm;\r\n        height: {2}mm;\r\n    }}\r\n</style>";
            builder.Append(string.Format(styleSheet, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            builder.Append("<script>\r\n    function window_onload(){\r\n        window.print();\r\n        setTimeout(function(){window.close();}, 1);\r\n    }\r\n</script>\r\n");
            builder.Append("</head>");
            builder.Append("\r\n");
            builder.Append("<body onload=\"window_onload();\">");
            builder.Append("\r\n");

            // Each job gets its own div of the fixed stylesheet height. An empty list gives a page
            // with no tickets.
            foreach (JobItem ticket in data)
            {
                builder.Append("<div>");
                builder.Append("\r\n");
                builder.Append("<textarea readonly=\"readonly\">");

                //Ticket Text
                builder.Append("\r\n");
                // With the line break before it, nine empty lines push the first data row down to
                // the tenth line of the ticket.
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");

                // After a 2-space margin, the widths put the order number at columns 3–19, date
                // 20–34, ticket 35–47, product 48–57, SIC code 58–67 and type 68–79.
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.CustomerOrderNo, 17, 'L'));
                builder.Append(PadField(ticket.Date, 15, 'L'));
                builder.Append(PadField(ticket.TicketNo, 13, 'L'));
                builder.Append(PadField(ticket.Product, 10, 'L'));
                builder.Append(PadField(ticket.SicCode, 10, 'L'));
                builder.Append(PadField(ticket.Type, 12, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");

                // The delivery address runs down the left from column 3 and the account address
                // from column 30, one part per row over six rows, each cut at 25 characters.
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.DeliveryAddressName, 25, 'L'));
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.AccountAddressName, 25, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.DeliveryAddressLine1, 25, 'L'));
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.AccountAddressLine1, 25, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.DeliveryAddressLine2, 25, 'L'));
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.AccountAddressLine2, 25, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.DeliveryAddressLine3, 25, 'L'));
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.AccountAddressLine3, 25, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.DeliveryAddressLine4, 25, 'L'));
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.AccountAddressLine4, 25, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.DeliveryAddressPostcode, 25, 'L'));
                builder.Append(new string(' ', 2));
                builder.Append(PadField(ticket.AccountAddressPostcode, 25, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");

                //for long notes
                builder.Append(new string(' ', 2));
                string col1Note = "";
                string col2Note = "";
                // Notes over 49 characters are split at character 49 into two rows, with no regard
                // for words. Anything past a further 50 characters is cut off by PadField. Line
                // breaks become spaces so they add no rows.
                string notes = ticket.Notes?.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
                if (notes != null && notes.Length > 49)
                {
                    col1Note = notes.Substring(0, 49);
                    col2Note = notes.Substring(49);
                }
                else
                {
                    col1Note = notes;
                }
                // Both note rows are always written, as spaces when the notes are short or null,
                // so the rows below keep fixed positions.
                builder.Append(PadField(col1Note, 50, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 2));
                builder.Append(PadField(col2Note, 50, 'L'));
                builder.Append("\r\n");

                builder.Append(new string(' ', 65));
                builder.Append(PadField(ticket.EwcCode, 10, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");

                builder.Append(new string(' ', 10));
                builder.Append(PadField(ticket.Vehicle, 20, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");

                builder.Append(new string(' ', 10));
                builder.Append(PadField(ticket.Driver, 20, 'L'));
                builder.Append("\r\n");

                // Amounts use two decimals in the current culture. The label shares the
                // 10-character width with the number and anything past it is cut, so "Total " with
                // 12.50 (11 characters) shows as "Total 12.5".
                builder.Append(new string(' ', 60));
                builder.Append(PadField("Net " + $"{ticket.PaymentNet:F2}", 10, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 60));
                builder.Append(PadField("VAT " + $"{ticket.PaymentVat:F2}", 10, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 60));
                builder.Append(PadField("Total " + $"{ticket.PaymentGross:F2}", 10, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 60));
                // Adding "" yields a string whatever the field's type, and a null value gives an
                // empty field.
                builder.Append(PadField(ticket.PaymentMethod + "", 20, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");

                builder.Append(new string(' ', 10));
                builder.Append(PadField(ticket.PaymentReceived + "", 20, 'L'));
                builder.Append("</textarea>");
                builder.Append("</div>");
                builder.Append("\r\n");
            }
            builder.Append("</body>");
            builder.Append("\r\n");
            builder.Append("</html>");
            builder.Append("\r\n");

            return builder.ToString();
        }

        /// <summary>
        /// Null and empty both become "", which pads to all spaces. A field as long as the width or
        /// longer is cut to the width whatever the alignment. 'L' pads on the right and 'R' on the
        /// left. Any other value centres the text, with the odd space on the left: "AB" in 7 gets
        /// (7−2)/2 = 2 trailing spaces, then 3 leading ones. Encoding comes after the width is
        /// fixed, so an encoded "&amp;" displays as one character and the columns stay aligned.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L')
                return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else
            {
                int numpad = (padding - field.Length) / 2;
                field = field + new string(' ', numpad);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        /// <summary>
        /// Trailing zeros are removed only when there is a decimal point, and then a bare trailing
        /// point: "12.500" gives "12.5", "12.000" gives "12", and "100" is unchanged.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
                field = field.Substring(0, field.Length - 1);
            if (field.EndsWith(".")) field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// Wraps text into at most maxLines lines of at most maxLength characters, after dropping a
        /// leading ", " and turning newlines into spaces. Unused slots stay null, and text past the
        /// last line is lost. Example: "ABC DEF GHI" with maxLength 7 gives "ABC", then "DEF GHI".
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int count = 0;
            string[] result = new string[maxLines];

            if (field.StartsWith(", ")) field = field.Substring(2);
            field = field.Replace("\n", " ").Trim();

            while (field.Length > 0 && count < maxLines)
            {
                string substr = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    result[count] = substr;
                    field = "";
                }
                else
                {
                    // A chunk breaks at its last space, or mid-word if it has none. The text is
                    // trimmed and the remainder TrimStart-ed, so a chunk never starts with a space
                    // and each pass consumes at least one character.
                    result[count] = substr.Contains(' ') ? (substr.Substring(0, substr.LastIndexOf(' '))) : substr;
                    field = field.Substring(result[count].Length).TrimStart();
                }
                count++;
            }
            return result;
        }
    }
}
