/*
 * Builds an HTML page that prints itself on load, showing each ticket as fixed-width plain text in
 * a read-only textarea. PadField pads or cuts each field to an exact width, and runs of spaces
 * place it at its character column. Blank lines set each field's vertical position. Each ticket's
 * text is built raw, then cut out of the builder, HTML-encoded and put back inside the textarea.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket5
    {
        public string GetTicketText(List<PdfTicket> data)
        {
            StringBuilder input = new StringBuilder();
            input.Append("<!DOCTYPE html>\r\n<html>");
            input.Append("\r\n");
            input.Append("<head>");
            input.Append("\r\n");
            // The body, textarea and div share a 4.2 mm line height, and every div and textarea is
            // 150 mm tall. Each ticket therefore fills the same block, and each text line lands at
            // a fixed height.
            input.Append(@"<style>
    body {
        margin: 0;
        padding: 0;
        line-height: 4.2mm;
    }

    textarea {
        width: 195mm;
        height: 150mm;
        line-height: 4.2mm;
        background-color: white;
        color: black;
        border: none;
        font-size: 10pt;
        margin: 0;
        padding: 0;
        overflow: auto;
    }

    div {
        margin: 0;
        padding: 0;
        line-height: 4.2mm;
        height: 150mm;
    }
</style>");
            // On load the page asks the browser to print, then schedules the window to close 1 ms
            // later.
            input.Append(@"<script>
    function window_onload(){
        window.print();
        setTimeout(function(){window.close();}, 1);
    }
</script>
");
            input.Append("</head>\r\n");
            input.Append("<body onload=\"window_onload();\">\r\n");
            foreach (var item in data)
            {
                input.Append("<div>\r\n");
                input.Append("<textarea readonly=\"readonly\">");
                // textStart marks where the ticket text begins, so the raw text can later be
                // swapped for its encoded form.
                int textStart = input.Length;
                input.Append("\r\n\r\n\r\n\r\n\r\n");
                // 49 spaces put the outlet name at column 49. On the rows below, a 35-wide field
                // plus 14 spaces puts the ticket number and the vehicle at that same column.
                input.Append(new string(' ', 49));
                input.Append(this.PadField(item.OutletName, 26));
                input.Append("\r\n");
                input.Append(this.PadField(item.AccountName, 35));
                input.Append("\r\n");
                input.Append(this.PadField(item.DeliveryAddressName, 35));
                input.Append(new string(' ', 14));
                input.Append(this.PadField(item.TicketNo, 20));
                input.Append("\r\n");
                input.Append(this.PadField(item.DeliveryAddressLine1, 35));
                input.Append("\r\n");
                input.Append(this.PadField(item.DeliveryAddressLine2, 35));
                input.Append(new string(' ', 14));
                input.Append(this.PadField(" ", 10));
                // After the blank 10-wide field and 9 spaces, the date starts at column 68, where
                // the order number sits two rows down. "dd-MM-yy" is exactly the 8 characters
                // allowed.
                input.Append(new string(' ', 9));
                string date = item.Date.HasValue ? item.Date.Value.ToString("dd-MM-yy") : "";
                input.Append(this.PadField(date, 8));
                input.Append("\r\n");
                input.Append(this.PadField(item.DeliveryAddressLine3, 35));
                input.Append("\r\n");
                input.Append(this.PadField(item.DeliveryAddressLine4, 35));
                input.Append(new string(' ', 14));
                input.Append(this.PadField(item.Vehicle, 10));
                input.Append(new string(' ', 9));
                input.Append(this.PadField(item.OrderNo, 8));
                input.Append("\r\n");
                input.Append(this.PadField(item.DeliveryAddressPostcode, 35));
                input.Append("\r\n");
                // Non-order tickets get 35 spaces instead of the contact, which keeps the supplier
                // licence at column 55.
                if (item.IsOrder)
                {
                    input.Append(this.PadField(string.Format("{0} {1}", item.DeliveryAddressContactName, item.DeliveryAddressContactTel), 35));
                }
                else
                {
                    input.Append(new string(' ', 35));
                }
                input.Append(new string(' ', 20));
                input.Append(this.PadField(item.Supplierlicense, 20));
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");

                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");

                // On the weight row, unit starts at column 21, gross at 33, tare at 44, net at 56
                // and quantity at 68, each centred in its width.
                input.Append(this.PadField(" ", 18, 'C'));
                input.Append(new string(' ', 3));
                input.Append(this.PadField(item.Unit, 8, 'C'));
                input.Append(new string(' ', 4));
                input.Append(this.PadField(item.GrossWeight.Replace(".00", ""), 8, 'C'));
                input.Append(new string(' ', 3));
                input.Append(this.PadField(item.TareWeight.Replace(".00", ""), 9, 'C'));
                input.Append(new string(' ', 3));
                input.Append(this.PadField(item.NetWeight.Replace(".00", ""), 9, 'C'));
                input.Append(new string(' ', 3));
                input.Append(this.PadField(TrimTrailingDecimalZeros(item.Quantity), 7, 'C'));
                input.Append("\r\n");

                input.Append("\r\n");
                // Each amount loses its "£" and is right-aligned in 12 characters after 60 spaces,
                // so every amount ends at column 71. The else branch emits the same six line
                // breaks as this branch, so the lines below stay in place.
                if (item.PrintCashValues)
                {
                    input.Append(new string(' ', 60));
                    input.Append(this.PadField(item.PaymentNett.Replace("£", ""), 12, 'R'));
                    input.Append("\r\n");

                    input.Append("\r\n");
                    input.Append(new string(' ', 60));
                    input.Append(this.PadField(item.PaymentVatt.Replace("£", ""), 12, 'R'));
                    input.Append("\r\n");

                    input.Append("\r\n");
                    input.Append(new string(' ', 60));
                    input.Append(this.PadField(item.PaymentGross.Replace("£", ""), 12, 'R'));
                    input.Append("\r\n");
                    input.Append("\r\n");
                }
                else
                {
                    input.Append("\r\n\r\n\r\n\r\n\r\n\r\n");
                }
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                // Encoding only the ticket text stops characters such as < or & in field values
                // from closing the textarea or being read as markup.
                string ticketText = input.ToString(textStart, input.Length - textStart);
                input.Length = textStart;
                input.Append(WebUtility.HtmlEncode(ticketText));
                input.Append("</textarea>\r\n");
                input.Append("</div>\r\n");
            }
            input.Append("</body>");
            input.Append("\r\n");
            input.Append("</html>");
            input.Append("\r\n");
            return input.ToString();
        }

        /// <summary>
        /// Null or empty fields become all spaces, and a field at least as long as padding is cut
        /// to its first padding characters. 'L' pads on the right and 'R' on the left. Any other
        /// value centres the field with the odd space on the left: "ab" in 7 gives three spaces,
        /// then "ab", then two spaces.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding)
                return field.Substring(0, (padding));
            else
                if (align == 'L')
                return field + new string(' ', (padding - field.Length));
            else
                if (align == 'R')
                return new string(' ', (padding - field.Length)) + field;
            else
            {
                int charsToAlign = (padding - field.Length) / 2;
                field += new string(' ', charsToAlign);//right padding
                return new string(' ', (padding - field.Length)) + field;//left padding
            }
        }

        /// <summary>
        /// Trailing zeros are removed only while a dot is present, then any bare trailing dot goes.
        /// So "12.500" becomes "12.5", "3.00" becomes "3", and "100" stays "100". The field must
        /// not be null.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
            {
                field = field.Substring(0, (field.Length - 1));
            }
            if (field.EndsWith("."))
                field = field.Substring(0, (field.Length - 1));
            return field;
        }
    }
}
