/*
 * Builds one HTML page that prints itself on load, holding one read-only textarea per job. Inside
 * each textarea, fixed-width text is placed by counting characters so that every value lands on a
 * box of a pre-printed ticket. Columns come from runs of spaces plus PadField, which pads or cuts
 * each value to an exact width and HTML-encodes it. Rows come from blank lines, so one extra or
 * missing newline shifts every field below it. Address lines are packed so empty ones leave no
 * gap, notes are wrapped to four rows by SplitLines, and sizes, line height and font size come
 * from the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using static FenbeNia.OperationsHelper;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Creates a formatted textarea that will be sent to the print service. overlayed over the pre printed ticket
    /// </summary>
    public class TXTVehicleScheduleTicketsReport8
    {
        /// <summary>
        /// Create the textarea and populate it, creating the markup for the textarea, wrapping it in a div and the printing window opeing script
        /// </summary>
        public string GetTicketText(List<JobItem> data, TextTicketSettings settings)
        {
            //initlize the string builder and start the html string
            StringBuilder bodySb = new StringBuilder();
            bodySb.Append(@"<!DOCTYPE html>
<html>");
            bodySb.Append(Environment.NewLine);
            bodySb.Append(@"<head>");
            bodySb.Append(Environment.NewLine);

            //formatting the string with the settings sent to the report. line height is in mm caused issues trying to convert between % and mm
            var style =
                @"<style>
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

            // The CSS braces are doubled because the block goes through string.Format. Line height
            // ({0}), width ({1}) and height ({2}) are read as millimetres, but FontSize ({3}) goes
            // in with no unit, so the setting has to carry its own. The div gets the same height
            // as the textarea, so tickets follow one another at a fixed pitch.
            bodySb.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            //base script code, unchanged
            bodySb.Append(@"<script>
    function window_onload(){
        window.print();
        setTimeout(function(){window.close();}, 1);
    }
</script>
");
            bodySb.Append(@"</head>
");
            bodySb.Append(@"<body onload=""window_onload();"">
");
            //agg the string per ticket
            foreach (var job in data)
            {
                bodySb.Append(@"<div>
");

                // Text inside a textarea is shown exactly as written, spaces and newlines
                // included, which is what makes the column counting work. HTML drops a single
                // newline placed directly after the start tag, so of the two newlines that follow
                // only the second shows as a blank row.
                bodySb.Append(@"<textarea readonly=""readonly"">");
                //english alignment for easier parsing and understanding, will be left aligned eventually
                bodySb.Append(Environment.NewLine);

                bodySb.Append(Environment.NewLine);

                // Nine spaces, a 10-wide ticket number and 46 spaces put the date after 65
                // characters. The dd-MM-yy date is exactly 8 wide, and a missing DateIn prints 8
                // spaces.
                bodySb.Append(' ', 9);
                bodySb.Append(PadField(Convert.ToString(job.TicketNo), 10, 'L'));
                bodySb.Append(' ', 46);
                var date = job.DateIn.HasValue ? job.DateIn.Value.ToString("dd-MM-yy") : "";
                bodySb.Append(PadField(date, 8, 'L'));
                bodySb.Append(Environment.NewLine);

                // Seven blank rows move down to the time and short-notes row.
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 50);
                // Time and short notes share one 26-wide field. "08:30 - Before 9" is 16
                // characters and gets 10 spaces of padding, and anything past 26 is cut.
                bodySb.Append(PadField(job.Time + " - " + job.ShortNotes, 26, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 11);
                bodySb.Append(PadField(job.AccountName, 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 52);
                // The account code starts after 52 characters, and the SIC code is right-aligned
                // in the next 10. The SIC code therefore ends at column 73, the same right edge
                // the EWC code is aligned to further down.
                bodySb.Append(PadField(job.AccountCode, 11, 'L'));
                bodySb.Append(PadField(job.SicCode, 10, 'R'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(job.DeliveryAddressShort, 35, 'L'));
                // A delivery or exchange is marked with an X on the short-address row, after 7 +
                // 35 + 11 = 53 characters for DEL or 68 for EXC. COL and WL are marked the same
                // way two rows lower.
                if (job.TypeShort == "DEL" || job.TypeShort == "EXC")
                {
                    bodySb.Append(' ', job.TypeShort == "DEL" ? 11 : 26);
                    bodySb.Append('X');
                }

                bodySb.Append(Environment.NewLine);

                var addressLines = new string[5];
                int i = 0;

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine1))
                {
                    addressLines[i] = job.DeliveryAddressLine1;
                    i++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine2))
                {
                    addressLines[i] = job.DeliveryAddressLine2;
                    i++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine3))
                {
                    addressLines[i] = job.DeliveryAddressLine3;
                    i++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine4))
                {
                    addressLines[i] = job.DeliveryAddressLine4;
                    i++;
                }
                addressLines[i] = job.DeliveryAddressPostcode;

                bodySb.Append(' ', 7);
                // Unfilled slots are null, and PadField turns them into 35 spaces, so the number
                // of rows stays fixed.
                bodySb.Append(PadField(addressLines[0], 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(addressLines[1], 35, 'L'));
                if (job.TypeShort == "COL" || job.TypeShort == "WL")
                {
                    bodySb.Append(' ', job.TypeShort == "COL" ? 11 : 26);
                    bodySb.Append('X');
                }
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(addressLines[2], 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                // This address row is two characters narrower, so product and waste type start
                // after 7 + 33 + 5 = 45 characters.
                bodySb.Append(PadField(addressLines[3], 33, 'L'));
                bodySb.Append(' ', 5);
                bodySb.Append(PadField(job.Product + " " + job.WasteType, 20, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(addressLines[4], 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(job.SiteTel, 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 55);
                bodySb.Append(PadField(job.Vehicle, 10, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                // Permit and driver share a row, with the driver starting after 7 + 15 + 33 = 55
                // characters.
                bodySb.Append(PadField(job.Permit, 15, 'L'));
                bodySb.Append(' ', 33);
                bodySb.Append(PadField(job.Driver, 18, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(job.CustomerOrderNo, 8, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(Environment.NewLine);

                // EwcCode is trimmed before padding; a null EwcCode prints as spaces, like the
                // other fields.
                bodySb.Append(PadField((job.EwcCode ?? "").Trim(), 73, 'R'));
                bodySb.Append(Environment.NewLine);

                // Cash and cheque are ticked on this otherwise empty row, with the X after 56 or
                // 70 spaces. Card and chip-and-pin are ticked on the second notes row instead. Any
                // other payment type, or none, leaves both rows unmarked.
                if (job.PaymentType.HasValue)
                {
                    var paymentType = (PaymentMethodType)Convert.ToInt32(job.PaymentType);
                    switch (paymentType)
                    {
                        case PaymentMethodType.Cash://cash
                            bodySb.Append(' ', 56);
                            bodySb.Append("X");
                            break;
                        case PaymentMethodType.Cheque://cheque
                            bodySb.Append(' ', 70);
                            bodySb.Append("X");
                            break;
                    }
                }
                bodySb.Append(Environment.NewLine);

                // When ShortNotes is empty, the joined text starts with ", ", which SplitLines
                // strips. The result is never null, because concatenating a null string yields an
                // empty one.
                var notesLines = SplitLines(job.ShortNotes + (!string.IsNullOrEmpty(job.Notes) ? ", " + job.Notes : ""), 35, 4);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(notesLines[0], 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(notesLines[1], 35, 'L'));
                // The X is measured from the end of the 35-wide notes field: after 7 + 35 + 14 =
                // 56 characters for card payment, or 69 for chip and pin.
                if (job.PaymentType.HasValue)
                {
                    var paymentType = (PaymentMethodType)job.PaymentType.Value;
                    switch (paymentType)
                    {
                        case PaymentMethodType.CardPayment://card payment
                            bodySb.Append(' ', 14);
                            bodySb.Append("X");
                            break;
                        case PaymentMethodType.ChipPin://chip and pin
                            bodySb.Append(' ', 27);
                            bodySb.Append("X");
                            break;
                    }
                }
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(notesLines[2], 35, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 7);
                bodySb.Append(PadField(notesLines[3], 35, 'L'));
                // A cash job prints net on the last notes row and VAT and gross on two more rows,
                // each right-aligned in a 12-wide field. "{0:C}" follows the current culture's
                // currency format and only a pound sign is removed, so under a UK culture 12.5
                // prints as 12.50.
                if (job.bIsCashJob)
                {
                    bodySb.Append(' ', 13);
                    bodySb.Append(PadField(string.Format("{0:C}", job.PaymentNet).Replace("£", ""), 12, 'R'));
                    bodySb.Append(Environment.NewLine);

                    bodySb.Append(' ', 56);
                    bodySb.Append(PadField(string.Format("{0:C}", job.PaymentVat).Replace("£", ""), 12, 'R'));
                    bodySb.Append(Environment.NewLine);

                    bodySb.Append(' ', 56);
                    bodySb.Append(PadField(string.Format("{0:C}", job.PaymentGross).Replace("£", ""), 12, 'R'));
                }

                // The closing tag follows the last row directly, so no blank row is added at the
                // bottom of the ticket.
                bodySb.Append(@"</textarea>
");

                bodySb.Append(@"</div>
");
            }

            //closing elements and roll the string up
            bodySb.Append(@"</body>");
            bodySb.Append(Environment.NewLine);
            bodySb.Append(@"</html>");
            bodySb.Append(Environment.NewLine);
            return bodySb.ToString();
        }

        /// <summary>
        /// Pad or cut string with spaces to get the string to a specific length and/or alignment
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            // Null and empty values both become an empty field, so every call yields exactly
            // padding characters before encoding.
            field = string.IsNullOrEmpty(field) ? "" : field;
            // A value at or over the width is cut to its first padding characters with no marker:
            // width 10 and "ABCDEFGHIJKL" give "ABCDEFGHIJ". Encoding comes after cutting or
            // padding, so widths count displayed characters.
            if (field.Length >= padding) //should round
                return HttpUtility.HtmlEncode(field.Substring(0, padding));
            if (align == 'L')
                return HttpUtility.HtmlEncode(field + new string(' ', padding - field.Length));

            if (align == 'R')
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);

            // Any align other than L or R centres. Width 12 and "10.00" give split 3, so three
            // spaces go on the right and the remaining four on the left: "    10.00   ". An odd
            // leftover space falls on the left.
            var split = (padding - field.Length) / 2;
            field = field + new String(' ', split);
            return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
        }

        /// <summary>
        /// Trim decimal places to get rid of .0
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
        /// Split lines that are too long, defines the number of lines
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            // Always returns maxLines slots. Rows the text never reaches stay null, and text
            // beyond maxLines rows is dropped.
            var count = 0;
            string[] linesArray = new string[maxLines];
            if (field.StartsWith(", "))
                field = field.Substring(2);
            // Line breaks become spaces so the notes reflow into the fixed rows instead of
            // breaking the ticket layout.
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && count < maxLines)
            {
                string newString = field.Substring(0, (field.Length > maxLength ? maxLength : field.Length));
                if (field.Length > maxLength)
                {
                    // While more text remains, a row breaks at the last space within the first
                    // maxLength characters, or is cut hard if there is none. maxLength 10 and "abc
                    // defgh ijk" give "abc defgh" and then "ijk".
                    linesArray[count] = newString.Contains(' ')
                        ? newString.Substring(0, newString.LastIndexOf(' '))
                        : newString;
                    // The rest starts right after the row taken, and TrimStart drops the space at
                    // the break, so the next row never begins with a space.
                    field = field.Substring(linesArray[count].Length).TrimStart();
                }
                else
                {
                    linesArray[count] = newString;
                    field = "";
                }
                count++;
            }
            return linesArray;
        }
    }
}
