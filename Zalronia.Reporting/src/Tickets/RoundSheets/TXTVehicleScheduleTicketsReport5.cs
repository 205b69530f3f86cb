/*
 * Builds a self-printing HTML page that lays out each job as a fixed-width text ticket inside its
 * own read-only textarea. GetTicketText first writes the page head: styles that size every
 * textarea at 195 by 150 mm with a 4.2 mm line height, and a script that prints on load and then
 * closes the window. It then places each job's fields on exact rows and columns using counts of
 * newlines and runs of spaces. PadField fixes every field to a column width and HTML-encodes it.
 * SplitLines breaks the combined notes into at most four rows of 35 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class TXTVehicleScheduleTicketsReport5
    {
        public string GetTicketText(List<JobItem> data)
        {
            var sb = new StringBuilder();
            

            sb.Append("<!DOCTYPE html>\r\n<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");

            sb.Append("<style>\r\n    body {\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: 4.2mm;\r\n    }\r\n\r\n    textarea {\r\n        width: 195mm;\r\n        height: 150mm;\r\n        line-height: 4.2mm;\r\n        background-color: white;\r\n        color: black;\r\n        border: none;\r\n        font-size: 10pt;\r\n        margin: 0;\r\n        padding: 0;\r\n        overflow: auto;\r\n    }\r\n\r\n    div {\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: 4.2mm;\r\n        height: 150mm;\r\n    }\r\n</style>");

            // The window close is queued to run 1 ms after print() returns.
            sb.Append("<script>\r\n    function window_onload(){\r\n        window.print();\r\n        setTimeout(function(){window.close();}, 1);\r\n    }\r\n</script>\r\n");
            sb.Append("</head>\r\n");
            sb.Append("<body onload=\"window_onload();\">\r\n");

            // Each job becomes one div holding one textarea. An empty list still produces a page
            // that prints with no tickets.
            foreach (JobItem d in data)
            {
                sb.Append("<div>\r\n");
                sb.Append("<textarea readonly=\"readonly\">");

                // Six newlines put the first text on the seventh row. The 47 spaces start the
                // outlet at column 48.
                sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n");
                sb.Append(new string(' ', 47));
                sb.Append(PadField(d.Outlet, 28));
                sb.Append("\r\n");

                sb.Append(PadField(d.AccountName, 35));
                sb.Append("\r\n");

                sb.Append(PadField(d.DeliveryAddressShort, 35));
                sb.Append(new string(' ', 12));
                // The ticket number starts at column 48 (35 for the address plus 12 spaces).
                sb.Append(PadField(d.TicketNo.ToString(), 20));
                sb.Append("\r\n");

                string[] deliveryAddress = new string[5];
                int i = 0;

                if (!string.IsNullOrEmpty(d.DeliveryAddressLine1))
                {
                    deliveryAddress[i] = d.DeliveryAddressLine1;
                    i++;
                }
                if (!string.IsNullOrEmpty(d.DeliveryAddressLine2))
                {
                    deliveryAddress[i] = d.DeliveryAddressLine2;
                    i++;
                }
                if (!string.IsNullOrEmpty(d.DeliveryAddressLine3))
                {
                    deliveryAddress[i] = d.DeliveryAddressLine3;
                    i++;
                }
                if (!string.IsNullOrEmpty(d.DeliveryAddressLine4))
                {
                    deliveryAddress[i] = d.DeliveryAddressLine4;
                    i++;
                }
                // At most four lines come before the postcode, so index i is at most 4 and fits
                // the five slots. Slots left null print as blank fields through PadField.
                deliveryAddress[i] = d.DeliveryAddressPostcode;

                sb.Append(PadField(deliveryAddress[0], 35));
                sb.Append("\r\n");
                sb.Append(PadField(deliveryAddress[1], 35));
                sb.Append(new string(' ', 31));
                // The dd-MM-yy format is exactly 8 characters, so the date fills its width-8 field
                // without being cut.
                string dateIn = d.DateIn.HasValue ? d.DateIn.Value.ToString("dd-MM-yy") : "";
                sb.Append(PadField(dateIn, 8));
                sb.Append("\r\n");
                sb.Append(PadField(deliveryAddress[2], 35));
                sb.Append("\r\n");

                sb.Append(PadField(deliveryAddress[3], 35));
                sb.Append(new string(' ', 12));
                // The vehicle starts at column 48 and the order number at column 68 (35+12+10+9).
                sb.Append(PadField(d.Vehicle, 10));
                sb.Append(new string(' ', 9));
                sb.Append(PadField(d.OrderNo, 8));
                sb.Append("\r\n");

                sb.Append(PadField(deliveryAddress[4], 35));
                sb.Append("\r\n");

                sb.Append(new string(' ', 51));
                sb.Append("CB/VE5235EL");
                sb.Append("\r\n");

                // If ShortNotes is empty but Notes is not, the combined text begins with ", ",
                // which SplitLines removes.
                string[] notes = SplitLines(d.ShortNotes + (!string.IsNullOrEmpty(d.Notes) ? ", " + d.Notes : ""), 35, 4);
                // Note rows that SplitLines left unfilled are null and print as blanks.
                sb.Append(PadField(notes[0], 35));
                sb.Append("\r\n");

                sb.Append(PadField(notes[1], 35));
                sb.Append(new string(' ', 4));
                sb.Append(PadField(d.WasteType, 10));
                sb.Append(new string(' ', 4));
                sb.Append(PadField(d.WasteTypeDescription, 15));
                sb.Append("\r\n");

                sb.Append(PadField(notes[2], 35));
                sb.Append(new string(' ', 4));
                sb.Append(PadField(d.Permit, 14));
                sb.Append(PadField("Tip At: " + d.TippOutletCode, 15));
                sb.Append("\r\n");

                sb.Append(PadField(notes[3], 35));
                sb.Append(new string(' ', 4));
                sb.Append("PERMIT NO: EPR/PP3093EE");
                sb.Append("\r\n");

                sb.Append(new string(' ', 39));
                sb.Append(PadField("SIC: " + d.SicCode, 15));
                sb.Append("\r\n");

                sb.Append("\r\n");
                sb.Append("\r\n");
                // The product is centred in a 16-character field, with any odd leftover space
                // going on the left.
                sb.Append(PadField(d.Product, 16, 'C'));
                sb.Append(new string(' ', 4));
                sb.Append(PadField(d.UnitOfSale, 10));
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");
                // On cash jobs the net, VAT and gross amounts all start at column 61 and end at
                // column 72. For the VAT row this is 10 spaces, 39 characters of text and 11
                // spaces; for the gross row it is 10 spaces, 38 characters and 12 spaces.
                if (d.bIsCashJob)
                {
                    sb.Append(new string(' ', 60));
                    // The amount is formatted as currency in the current culture and only a '£'
                    // sign is removed. Under a UK culture, 1234.5 becomes "1,234.50", which is
                    // then right-aligned in 12 columns.
                    sb.Append(PadField(string.Format("{0:C}", d.PaymentNet).Replace("£", ""), 12, 'R'));
                    sb.Append("\r\n");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("I confirm that I have fulfilled my duty");
                    sb.Append(new string(' ', 11));
                    sb.Append(PadField(string.Format("{0:C}", d.PaymentVat).Replace("£", ""), 12, 'R'));
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("to apply the waste hierarchy as required");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("by Regulation 12 of the Waste (England");
                    sb.Append(new string(' ', 12));
                    sb.Append(PadField(string.Format("{0:C}", d.PaymentGross).Replace("£", ""), 12, 'R'));
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("and Wales) Regulations 2011");
                }
                else
                {
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("I confirm that I have fulfilled my duty");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("to apply the waste hierarchy as required");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("by Regulation 12 of the Waste (England");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 10));
                    sb.Append("and Wales) Regulations 2011");
                }
                sb.Append("</textarea>\r\n");
                sb.Append("</div>\r\n");
            }

            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");
            sb.Append("\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the field, or an empty string for null or empty input, fitted to exactly padding
        /// characters. Align 'L' pads on the right, 'R' pads on the left, and any other character
        /// centres the text.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            // Too-long text is cut to the width. Encoding happens after measuring, so a character
            // such as '&' counts as one column even though it is written as an entity, which the
            // textarea shows as one character again.
            if (field.Length >= padding)
                return HttpUtility.HtmlEncode(field.Substring(0, padding));

            if(align == 'L')
                return HttpUtility.HtmlEncode(field + new string(' ', padding - field.Length));

            if(align == 'R')
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);

            // Centring example: "ABC" in 16 gives totalPad = 13/2 = 6 spaces on the right, leaving
            // length 9. Then 16 - 9 = 7 spaces go on the left, so the extra space falls on the
            // left.
            int totalPad = (padding - field.Length)/2;
            field += new string(' ', totalPad);
            return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
        }

        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
            {
                field = field.Substring(0, field.Length - 1);
            }

            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// Splits text into at most maxLines rows of at most maxLength characters, breaking at
        /// spaces where possible. Rows that are not needed stay null.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int count = 0;
            string[] output = new string[maxLines];

            if (field.StartsWith(", "))
                field = field.Substring(2);

            // "\r\n" is replaced first, so a Windows line break becomes one space rather than two.
            field = field.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');

            field = field.Trim();

            // Any text left over once maxLines rows are filled is dropped.
            while (field.Length > 0 && count < maxLines)
            {
                var line = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    output[count] = line;
                    field = "";
                    count++;
                    continue;
                }

                // The row is cut at the last space within the first maxLength characters, and the
                // rest is trimmed and carried to the next row. A single word longer than maxLength
                // is cut at exactly maxLength.
                output[count] = line.Contains(' ') ? line.Substring(0, line.LastIndexOf(' ')) : line;
                field = field.Substring(output[count].Length).TrimStart();

                count++;
            }

            return output;
        }
    }
}
