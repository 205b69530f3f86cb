/*
 * Builds a self-printing HTML page with one read-only textarea per job, laid out for a pre-printed
 * ticket. The ticket number is right-aligned at the top, followed by customer, address, waste,
 * payment and vehicle details at fixed character columns and blank-line rows. PadField pads or
 * cuts each value to an exact width and HTML-encodes it, and SplitLines wraps the notes into two
 * 25-character rows. The payment method shows as a single X whose column is chosen from the
 * lower-cased payment type string. Textarea and div sizes, line height and font size come from the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using static FenbeNia.OperationsHelper;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Creates a formatted textarea that will be sent to the print service. overlayed over the pre printed ticket
    /// </summary>
    public class TXTVehicleScheduleTicketsReport9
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

            // The doubled braces survive string.Format. FontSize is inserted with no unit, while
            // line height, width and height are read as millimetres; the div shares the textarea
            // height, so tickets follow at a fixed pitch.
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

                // HTML ignores a newline placed directly after the textarea start tag. None is
                // written here, so the ticket number sits on the very first row.
                bodySb.Append(@"<textarea readonly=""readonly"">");
                //english alignment for easier parsing and understanding, will be left aligned eventuall

                /*left
                 * printing left aligned forces us to print new lines and white space per line
                 */
                bodySb.Append(PadField(job.TicketNo.ToString(), 69, 'R'));
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);


                bodySb.Append(' ', 10);
                bodySb.Append(PadField(job.AccountName, 22, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 10);
                bodySb.Append(PadField(job.AccountName, 21, 'L'));
                bodySb.Append(Environment.NewLine);

                var addressLines = new string[6];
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
                if (!string.IsNullOrEmpty(job.DeliveryAddressPostcode))
                {
                    addressLines[i] = job.DeliveryAddressPostcode;
                    i++;
                }

                // The first address row starts after 7 spaces in a 30-wide field, and the next
                // four start after 3 spaces in 36-wide fields.
                bodySb.Append(' ', 7);
                bodySb.Append(PadField(addressLines[0], 30, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 3);
                bodySb.Append(PadField(addressLines[1], 36, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 3);
                bodySb.Append(PadField(addressLines[2], 36, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 3);
                bodySb.Append(PadField(addressLines[3], 36, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 3);
                bodySb.Append(PadField(addressLines[4], 36, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 11);
                // Date is printed from the string in job.Date, cut or padded to 12. The product
                // description starts after 11 + 12 + 25 = 48 characters.
                bodySb.Append(PadField(job.Date, 12, 'L'));
                bodySb.Append(' ', 25);
                bodySb.Append(PadField(job.ProductDescription, 20, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 50);
                bodySb.Append(PadField(job.Type, 12, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 14);
                bodySb.Append(PadField(job.EwcCode, 20, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 14);
                bodySb.Append(PadField(job.WasteType, 20, 'L'));
                bodySb.Append(' ', 10);
                bodySb.Append(PadField(job.OrderNo, 20, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 5);
                bodySb.Append(PadField(job.WasteTypeDescription, 20, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(' ', 46);
                bodySb.Append(PadField(job.Outlet, 15, 'L'));
                bodySb.Append(Environment.NewLine);

                // Notes are wrapped to two rows of at most 25 characters each. A null Notes is
                // handled inside SplitLines.
                var notesLines = SplitLines(job.Notes, 25, 2);

                bodySb.Append(' ', 7);
                // The SIC code is encoded but not padded, so its length is not limited.
                bodySb.Append(HttpUtility.HtmlEncode(job.SicCode));
                bodySb.Append(Environment.NewLine);

                // The first notes row starts at the left edge without padding. The second is
                // padded to 30, so the payment X that may follow is measured from a fixed point.
                bodySb.Append(HttpUtility.HtmlEncode(notesLines[0]));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(PadField(notesLines[1], 30, 'L'));
                var offset = 0;
                var payType = job.PaymentTypeString != null ? job.PaymentTypeString.ToLower() : "";

                // The checks run in order and later ones win. Card or chip & pin sets 17, cash
                // sets 23, any job not flagged as a cash job sets 28, and cheque sets 34 over all
                // the rest. "Cash" on a job whose bIsCashJob is false ends at 28, putting the X
                // after 30 + 28 = 58 characters. A cash job with an unmatched type keeps 0 and
                // gets no X.
                if (payType == "card payment" || payType == "chip & pin")
                    offset = 17;
                if (payType == "cash")
                    offset = 23;
                if (!job.bIsCashJob)
                    offset = 28;
                if (payType == "cheque")
                    offset = 34;

                if (offset > 0)
                {
                    bodySb.Append(' ', offset);
                    bodySb.Append('X');
                }

                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);

                // Vehicle and driver share a row, with the driver starting after 7 + 10 + 5 = 22
                // characters.
                bodySb.Append(' ', 7);
                bodySb.Append(PadField(job.Vehicle, 10, 'L'));
                bodySb.Append(' ', 5);
                bodySb.Append(PadField(job.Driver, 15, 'L'));
                bodySb.Append(Environment.NewLine);

                bodySb.Append(Environment.NewLine);
                bodySb.Append(Environment.NewLine);

                // A cash job prints net, VAT and gross centred in 12-wide fields on one row,
                // starting after 8, 28 and 52 characters. Only a pound sign is stripped from the
                // culture's currency format. Other jobs write three blank rows instead.
                if (job.bIsCashJob)
                {
                    bodySb.Append(' ', 8);
                    bodySb.Append(PadField(string.Format("{0:C}", job.PaymentNet).Replace("£", ""), 12, 'C'));
                    bodySb.Append(' ', 8);
                    bodySb.Append(PadField(string.Format("{0:C}", job.PaymentVat).Replace("£", ""), 12, 'C'));
                    bodySb.Append(' ', 12);
                    bodySb.Append(PadField(string.Format("{0:C}", job.PaymentGross).Replace("£", ""), 12, 'C'));
                    bodySb.Append(Environment.NewLine);
                }
                else
                {
                    bodySb.Append(Environment.NewLine);
                    bodySb.Append(Environment.NewLine);
                    bodySb.Append(Environment.NewLine);
                }

                // The closing tag follows the last newline directly, so no extra text enters the
                // textarea.
                bodySb.Append(@"</textarea>");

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
            // Null and empty values both become an empty field, so each call yields exactly
            // padding characters before encoding.
            field = string.IsNullOrEmpty(field) ? "" : field;
            // Over-long values are cut to the width without a marker. Encoding after padding means
            // widths count displayed characters: "A&B" fills three columns though the markup holds
            // "A&amp;B".
            if (field.Length >= padding) //should round
                return HttpUtility.HtmlEncode(field.Substring(0, padding));
            if (align == 'L')
                return HttpUtility.HtmlEncode(field + new string(' ', padding - field.Length));

            if (align == 'R')
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);

            // Any align other than L or R, such as the 'C' used for amounts, centres the value.
            // Width 12 and "125.50" give split 3, so the result is "   125.50   ".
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
            // Always returns maxLines slots. Rows the text does not reach stay null, and anything
            // beyond maxLines rows is dropped.
            var count = 0;
            string[] linesArray = new string[maxLines];
            // Notes are passed in straight from the job, so null becomes empty here; the loop is
            // then skipped and both rows stay null.
            field = field ?? "";
            if (field.StartsWith(", "))
                field = field.Substring(2);
            // Line breaks become spaces so the text reflows into the fixed rows rather than adding
            // rows to the ticket.
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && count < maxLines)
            {
                string newString = field.Substring(0, (field.Length > maxLength ? maxLength : field.Length));
                if (field.Length > maxLength)
                {
                    // While more text remains, a row breaks at the last space within the first
                    // maxLength characters, or is cut hard when there is none. maxLength 25 and
                    // "Leave skip on drive near the gate" give "Leave skip on drive near" and then
                    // "the gate".
                    linesArray[count] = newString.Contains(' ')
                        ? newString.Substring(0, newString.LastIndexOf(' '))
                        : newString;
                    // The rest starts right after the row taken, and TrimStart removes the space
                    // at the break so the next row does not begin with a space.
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
