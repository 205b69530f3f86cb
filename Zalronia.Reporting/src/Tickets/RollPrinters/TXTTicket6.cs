/*
 * Builds a self-printing HTML page of fixed-width ticket text, with styles, print method and
 * operator name taken from TextTicketSettings. Each ticket becomes text in a read-only textarea,
 * with fields placed by PadField and runs of spaces. The raw text is then HTML-encoded in place.
 * When UseVbScriptPrint is set, the onload handler calls a VBScript Print routine instead of
 * window.print. The layout has a delivery block that changes when the zone is "0", optional cash
 * values, and daily load and tonnage totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket6
    {
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            StringBuilder input = new StringBuilder();
            input.Append("<!DOCTYPE html>\r\n<html>");
            input.Append("\r\n");
            input.Append("<head>");
            input.Append("\r\n");
            // CSS braces are doubled because the text goes through string.Format. {0} is the line
            // height, {1} and {2} are the textarea width and height in mm, and {3} is the font
            // size. No unit is added to {3}, so the setting must carry its own, such as "10pt".
            string styles = @"<style>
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
            input.Append(string.Format(styles, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            // The chosen call is inserted into window_onload; "Print();" relies on the VBScript
            // routine added just below.
            string script1 = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            string scriptValue = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            input.Append(string.Format(scriptValue, script1));
            if (settings.UseVbScriptPrint)
            {
                // Print runs ExecWB with print command 6 and option 2, which prints without
                // showing a dialog. It acts on the object with id WB, which document.write adds to
                // the page.
                input.Append(@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
    document.write ""<object id='WB' width='0' height='0' classid='CLSID:8856F961-340A-11D0-A96B-00C04FD705A2'></object>""
</script>");
            }
            input.Append("</head>\r\n");
            input.Append("<body onload=\"window_onload();\">\r\n");
            if (settings.UseVbScriptPrint)
            {
                input.Append(@"<object id=""WebBrowser1"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");
            }
            foreach (var item in data)
            {
                input.Append("<div>\r\n");
                input.Append("<textarea readonly=\"readonly\">");
                int textStart = input.Length;
                // Ten blank lines form the top margin. On the next row the date starts at column
                // 22 (the 10 characters of "dd-MM-yyyy") and the time at 39, using the current
                // culture's short format. The ticket number starts at 60 and the account number
                // directly after it at 71.
                input.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                input.Append(new string(' ', 22));
                string date = item.GrossWeightDateTime.HasValue ? item.GrossWeightDateTime.Value.ToString("dd-MM-yyyy") : "";
                input.Append(this.PadField(date, 10));
                input.Append(new string(' ', 7));
                input.Append(this.PadField(item.GrossWeightDateTime.HasValue ? item.GrossWeightDateTime.Value.ToShortTimeString() : "", 10));
                input.Append(new string(' ', 11));
                input.Append(this.PadField(item.TicketNo, 11));
                input.Append(this.PadField(item.AccountNo, 10));
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                // Vehicle starts at column 2, driver at 20 and supplier at 50.
                input.Append(new string(' ', 2));
                input.Append(this.PadField(item.Vehicle, 10));
                input.Append(new string(' ', 8));
                input.Append(this.PadField(item.Driver, 24));
                input.Append(new string(' ', 6));
                input.Append(this.PadField(item.SupplierName, 24));
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append(new string(' ', 10));
                input.Append(this.PadField(item.AccountName, 35));
                input.Append("\r\n");
                input.Append(new string(' ', 10));
                input.Append("\r\n");
                input.Append("\r\n");
                // Order number starts at column 10 and customer order number at 54.
                input.Append(new string(' ', 10));
                input.Append(this.PadField(item.OrderNo, 20));
                input.Append(new string(' ', 24));
                input.Append(this.PadField(item.CustomerOrderNo, 15));
                input.Append("\r\n");
                input.Append("\r\n");
                // Both branches emit five line breaks before the contact line, so it and
                // everything after it stay on the same rows. A zone of "0" prints the collected
                // notice in place of the address, mileage and requested time; the notice is
                // exactly 25 characters, so nothing is cut. Any other zone value, null included,
                // prints the delivery block.
                if (item.Zone != "0")
                {
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(item.DeliveryAddressLine1, 25));
                    input.Append("\r\n");
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(item.DeliveryAddressLine2, 25));
                    // Mileage starts at column 50, and the requested time, three rows down, at 53.
                    input.Append(new string(' ', 14));
                    input.Append(this.PadField(item.Mileage, 10));
                    input.Append("\r\n");
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(item.DeliveryAddressLine3, 25));
                    input.Append("\r\n");
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(item.DeliveryAddressLine4, 25));
                    input.Append("\r\n");
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(item.DeliveryAddressPostcode, 25));
                    input.Append(new string(' ', 17));
                    input.Append(this.PadField(item.RequestedTime, 10));
                    input.Append("\r\n");
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(string.Format("{0} {1}", item.DeliveryAddressContactName, item.DeliveryAddressContactTel), 30));
                }
                else
                {
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField("**COLLECTED – EX QUARRY**", 25));
                    input.Append("\r\n");
                    input.Append("\r\n");
                    input.Append("\r\n");
                    input.Append("\r\n");
                    input.Append("\r\n");
                    input.Append(new string(' ', 11));
                    input.Append(this.PadField(string.Format("{0} {1}", item.DeliveryAddressContactName, item.DeliveryAddressContactTel), 30));
                }
                input.Append("\r\n");
                input.Append(new string(' ', 13));
                input.Append(this.PadField(item.MaterialNotes, 40));
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append(new string(' ', 10));
                // Product code and description share one 60-character field and are cut beyond
                // that length.
                input.Append(this.PadField(item.Product + " " + item.ProductDescription, 60));
                input.Append("\r\n\r\n");

                // These stay empty unless PrintCashValues is set. PadField turns them, and the
                // blank labels, into spaces, so each row keeps its width either way.
                string ppu = "";
                string paymentnett = "";
                string paymentvat = "";
                string paymentTotal = "";
                string paymentType = "";

                if (item.PrintCashValues)
                {
                    ppu = string.IsNullOrEmpty(item.PPU) ? "" : item.PPU.Replace("£", "");
                    paymentnett = string.IsNullOrEmpty(item.PaymentNett) ? "" : item.PaymentNett.Replace("£", "");
                    paymentvat = string.IsNullOrEmpty(item.PaymentVatt) ? "" : item.PaymentVatt.Replace("£", "");
                    paymentTotal = string.IsNullOrEmpty(item.PaymentGross) ? "" : item.PaymentGross.Replace("£", "");
                    // " Payment Type: " is 15 characters and the method is padded to 15, which
                    // exactly fills the 30-character field used below.
                    paymentType = " Payment Type: " + PadField(string.IsNullOrEmpty(item.PaymentMethod) ? "" : item.PaymentMethod, 15);
                }
                
                input.Append(new string(' ', 11));
                input.Append(this.PadField(item.GrossWeight.Replace(".00", ""), 10));
                input.Append(new string(' ', 34));
                input.Append(this.PadField(item.PrintCashValues ? "PPU: " : "", 7));
                input.Append(this.PadField(ppu, 12, 'R'));
                input.Append("\r\n");
                // On rows two to five the middle column starts at character 39, and on rows two to
                // four the cash labels start at 60.
                input.Append(new string(' ', 39));
                input.Append(this.PadField(string.Format("Loads Today:  {0}", item.LoadsToday), 20));
                input.Append(new string(' ', 1));
                input.Append(this.PadField(item.PrintCashValues ? "NETT: " : "", 7));
                input.Append(this.PadField(paymentnett, 12, 'R'));
                input.Append("\r\n");

                input.Append(new string(' ', 11));
                input.Append(this.PadField(item.TareWeight.Replace(".00", ""), 10));
                input.Append(new string(' ', 18));
                // The decimal division keeps fractional tonnes, so 25500 gives 25.5. "Tonnes
                // Today: " takes 14 of the 20 characters, leaving 6 for the number.
                input.Append(this.PadField(string.Format("Tonnes Today: {0}", (decimal)item.NetWeightToday / 1000m), 20));
                input.Append(new string(' ', 1));
                // "VAT @ 20%: " is 11 characters, so the 10-wide field drops its trailing space.
                // With the 9-wide value, the pair spans 19 characters, the same as the 7-wide
                // label and 12-wide value on the NETT and TOTAL rows, so those three amounts end
                // at the same column.
                input.Append(this.PadField(item.PrintCashValues ? "VAT @ 20%: " : "", 10));
                input.Append(this.PadField(paymentvat, 9, 'R'));
                input.Append("\r\n");

                input.Append(new string(' ', 39));
                // Label and value are joined as "label: value" and cut to 20 characters.
                input.Append(this.PadField(string.Format("{0}: {1}", item.CustomFieldLabel, item.CustomFieldValue), 20));
                input.Append(new string(' ', 1));
                input.Append(this.PadField(item.PrintCashValues ? "TOTAL: " : "", 7));
                input.Append(this.PadField(paymentTotal, 12, 'R'));
                input.Append("\r\n");

                input.Append(new string(' ', 11));
                input.Append(this.PadField(item.NetWeight.Replace(".00", ""), 10)); //10 characters
                input.Append(new string(' ', 18));
                // Quantity prints only when the unit is non-empty and is not kg in any case. A
                // fraction of all zeros is removed, so "12.000" gives "12" while "12.50" stays.
                if (!string.IsNullOrEmpty(item.Unit) && item.Unit.ToLower() != "kg")
                {
                    string qty = item.Quantity;
                    if (System.Text.RegularExpressions.Regex.Match(qty, @"\.0+$").Success)
                    {
                        qty = System.Text.RegularExpressions.Regex.Replace(qty, @"\.0+$", "");
                    }
                    input.Append(string.Format("Qty:{0}", this.PadField(qty, 10, 'R')));
                }
                else
                {
                    input.Append(new string(' ', 10));
                }
                input.Append(new string(' ', 1));
                input.Append(this.PadField(paymentType, 30));
                input.Append("\r\n");

                input.Append("\r\n");
                input.Append("\r\n");
                input.Append("\r\n");
                input.Append(new string(' ', 10));
                // The current user's name goes on its own row at column 10, after three blank
                // lines.
                input.Append(this.PadField(settings.CurrentUser, 20));
                input.Append("\r\n");

                // The raw ticket text is replaced by its HTML-encoded form, so < or & in field
                // values cannot break the textarea.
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
        /// Null or empty fields give all spaces, and longer fields are cut to padding characters.
        /// 'L' pads on the right and 'R' on the left. Anything else centres the field with the odd
        /// space on the left: "abc" in 8 gives three spaces, then "abc", then two spaces.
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
    }
}
