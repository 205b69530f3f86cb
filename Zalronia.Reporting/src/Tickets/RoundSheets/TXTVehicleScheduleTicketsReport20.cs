/*
 * Produces an HTML page in which each job becomes a read-only textarea. Its text is placed by
 * fixed runs of spaces and line breaks so that each field lands in a box on a pre-printed ticket.
 * GetTicketText writes a head with sizes from the settings and a script that prints on load. For
 * each job it packs the delivery address lines, wraps the notes through SplitLines and writes rows
 * through PadField, which fixes each field to an exact width and HTML-encodes it. Each column's
 * position is the sum of the spaces and field widths to its left, so changing one width shifts
 * everything to its right on that row.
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
    /// <summary>
    /// Prints a job onto a pre-printed ticket layout: account and delivery block in a right-hand
    /// column at offset 47, then a code row, a unit row and a notes and payment block.
    /// </summary>
    public class TXTVehicleScheduleTicketsReport20
    {
        /// <summary>
        /// Each job in data yields one div and one textarea, in list order. An empty list still
        /// gives a complete page with an empty body, which prints on load.
        /// </summary>
        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<!DOCTYPE html>\r\n<html>");
            builder.Append("\r\n");
            builder.Append("<head>");
            builder.Append("\r\n");
            // The div height equals the textarea height, so each ticket takes one fixed-height
            // block on the printed page.
            string styleSheet = "<style>\r\n    body {{\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: {0}mm;\r\n    }}\r\n\r\n    textarea {{\r\n        width: {1}mm;\r\n        height: {2}mm;\r\n        line-height: {0}mm;\r\n        background-color: white;\r\n        color: black;\r\n        border: none;\r\n        font-size: {3};\r\n        margin: 0;\r\n        padding: 0;\r\n        overflow: auto;\r\n    }}\r\n\r\n    div {{\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: {0}mm;\r\n        height: {2}mm;\r\n    }}\r\n</style>";
            // Settings are inserted as given. FontSize gets no unit, so it must carry its own,
            // such as "10pt".
            builder.Append(string.Format(styleSheet, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            // The window close is queued with a 1 ms timeout and runs once the print call has
            // returned.
            builder.Append("<script>\r\n    function window_onload(){\r\n        window.print();\r\n        setTimeout(function(){window.close();}, 1);\r\n    }\r\n</script>\r\n");
            builder.Append("</head>");
            builder.Append("\r\n");
            builder.Append("<body onload=\"window_onload();\">");
            builder.Append("\r\n");

            foreach (JobItem ticket in data)
            {
                builder.Append("<div>");
                builder.Append("\r\n");
                builder.Append("<textarea readonly=\"readonly\">");

                //Ticket Text
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");

                // Non-empty delivery lines are packed upward so gaps don't leave blank rows. At
                // most five are filled, and empty slots stay null, which PadField prints as
                // blanks.
                string[] address = new string[6];
                // count is the next free slot. For example, if only Line2 and Postcode are set,
                // address[0] is Line2, address[1] is Postcode, and the remaining slots print
                // blank.
                int count = 0;
                
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine1)) { address[count] = ticket.DeliveryAddressLine1; count++; }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine2)) { address[count] = ticket.DeliveryAddressLine2;  count++; }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine3)) { address[count] = ticket.DeliveryAddressLine3; count++; }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine4)) { address[count] = ticket.DeliveryAddressLine4; count++; }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) { address[count] = ticket.DeliveryAddressPostcode; count++; }

                // Notes wrap into three 30-character rows on word boundaries; null notes give
                // three blank rows.
                string[] notes = SplitLines(ticket.Notes, 30, 3);
                // The right-hand block starts at column 47, and each row in it is 30 characters
                // wide.
                builder.Append(new string(' ', 47));
                builder.Append(PadField(ticket.AccountName, 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField(ticket.DeliveryAddressName, 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField(address[0], 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField(address[1], 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField(address[2], 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField(address[3], 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField(address[4], 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                // A null in C# concatenation counts as empty, so with no phone number and no
                // contact the row reads " - ".
                builder.Append(PadField(ticket.SiteTel + " - " + ticket.SiteContact, 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                // The label counts toward the 30-character width. "Account Nbr : " is 14
                // characters, which leaves 16 for the code.
                builder.Append(PadField("Account Nbr : " + ticket.AccountCode, 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                builder.Append(PadField("Agreement Nbr : " + ticket.CustomerOrderNo, 30, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 47));
                // "SIC Code : " uses 11 of the 20 characters, leaving 9 for the code. The product
                // starts at column 47 + 20 + 8 = 75.
                builder.Append(PadField("SIC Code : " + ticket.SicCode, 20, 'L'));
                builder.Append(new string(' ', 8));
                builder.Append(PadField(ticket.Product, 10, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");
                builder.Append("\r\n");
                // Columns on this row: EWC at 5, area at 22, driver at 39, vehicle at 57 and
                // ticket number at 74. For example, 5 + 10 + 7 = 22.
                builder.Append(new string(' ', 5));
                builder.Append(PadField(ticket.EwcCode, 10, 'L'));
                builder.Append(new string(' ', 7));
                builder.Append(PadField(ticket.Area, 10, 'L'));
                builder.Append(new string(' ', 7));
                builder.Append(PadField(ticket.Driver, 15, 'L'));
                builder.Append(new string(' ', 3));
                builder.Append(PadField(ticket.Vehicle, 9, 'L'));
                builder.Append(new string(' ', 8));
                builder.Append(PadField(ticket.TicketNo, 10, 'L'));
                builder.Append("\r\n");
                builder.Append("\r\n");

                builder.Append(new string(' ', 65));
                builder.Append(PadField(ticket.UnitOfSale, 15, 'L'));
                builder.Append("\r\n");
                builder.Append(new string(' ', 5));
                // The date is at column 5 and the order field at 5 + 15 + 3 = 23. "Order Nbr : "
                // takes 12 of its 30 characters.
                builder.Append(PadField(ticket.Date, 15, 'L'));
                builder.Append(new string(' ', 3));
                builder.Append(PadField("Order Nbr : " + ticket.OrderNo, 30, 'L'));
                builder.Append("\r\n");

                // The notes are at column 23 and the net value at 23 + 30 + 18 = 71.
                builder.Append(new string(' ', 23));
                builder.Append(PadField(notes[0], 30, 'L'));
                builder.Append(new string(' ', 18));
                // Currency formatting follows the current culture, and only a pound sign is
                // removed. Under another culture its own symbol stays and can use up the
                // 10-character width.
                builder.Append(PadField(String.Format("{0:C}", ticket.PaymentNet).Replace("£", ""), 10, 'L'));
                builder.Append("\r\n");

                // The middle notes row carries no payment value. The VAT value goes on the third
                // notes row.
                builder.Append(new string(' ', 23));
                builder.Append(PadField(notes[1], 30, 'L'));
                builder.Append("\r\n");

                builder.Append(new string(' ', 23));
                builder.Append(PadField(notes[2], 30, 'L'));
                builder.Append(new string(' ', 18));
                // Under a UK culture, 1234.5 formats as "£1,234.50" and prints as "1,234.50",
                // which is 8 characters. At a million or more, the 12-character result is cut to
                // its first 10.
                builder.Append(PadField(String.Format("{0:C}", ticket.PaymentVat).Replace("£", ""), 10, 'L'));
                builder.Append("\r\n");

                builder.Append("\r\n");
                // Gross total sits at column 71, the same column as the net and VAT values above
                // it: 23 + 30 + 18.
                builder.Append(new string(' ', 71));
                // No line break follows the gross total, so the closing tag comes straight after
                // the padded value.
                builder.Append(PadField(String.Format("{0:C}", ticket.PaymentGross).Replace("£", ""), 10, 'L'));                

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
        /// Cuts to exactly padding characters or pads with spaces. 'L' pads on the right and 'R' on
        /// the left. Any other value pads both sides with the extra space on the left. A null field
        /// is treated as empty. Encoding happens after measuring.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            // Null and empty both become "", so a missing field prints as padding alone.
            field = string.IsNullOrEmpty(field) ? "" : field;

            // A field at or over the width is cut. For example, 12 characters at width 10 keep the
            // first 10.
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L')
                return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else
            {
                // Worked case: 4 characters at width 9 give numpad 2, making the field 6 long, so
                // 3 spaces are added on the left.
                int numpad = (padding - field.Length) / 2;
                field = field + new string(' ', numpad);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        private string TrimTrailingDecimalZeros(string field)
        {
            // Zeros are stripped only while a dot is present. "12.500" becomes "12.5", "3.00"
            // becomes "3" once the dot is removed, and "100" is left unchanged.
            while (field.Contains('.') && field.EndsWith("0"))
                field = field.Substring(0, field.Length - 1);
            if (field.EndsWith(".")) field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// Unlike the SplitLines in TXTVehicleScheduleTicketsReport18, a null field returns an
        /// array of nulls. Lines break at the last space within maxLength, and text past maxLines
        /// lines is dropped.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int count = 0;
            string[] result = new string[maxLines];

            if (field != null)
            {
                if (field.StartsWith(", ")) field = field.Substring(2);
                // All three newline forms become spaces, so line breaks inside a note never start
                // a new printed row.
                field = field.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ").Trim();                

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
                        // Worked case at maxLength 30: a 45-character note whose first 30
                        // characters end their last space at index 24 gives a 24-character line.
                        // The remaining 21 characters lose their leading space and fit on the next
                        // line.
                        result[count] = substr.Contains(' ') ? (substr.Substring(0, substr.LastIndexOf(' '))) : substr;
                        // The cut advances by the line's own length, so the space it broke at is
                        // the first remaining character until TrimStart removes it.
                        field = field.Substring(result[count].Length).TrimStart();
                    }
                    count++;
                }
            }
            return result;
        }
    }
}
