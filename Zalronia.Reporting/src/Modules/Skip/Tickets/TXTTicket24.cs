/*
 * Builds an HTML page that prints itself when loaded and then closes its window, with each skip
 * job rendered as a read-only textarea of fixed-column plain text. GetTicketText writes the head
 * (styles, an onload script, and optionally a VBScript print routine plus the browser object it
 * drives). It then lays out every ticket with padded fields, runs of spaces and blank lines.
 * PadField fixes each value to an exact width and HTML-encodes it, and SplitLines wraps the notes
 * into a fixed number of lines. Column positions depend on every width and spacer staying as they
 * are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using FenbeNia;
using static FenbeNia.SkipJobHelper;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class TXTTicket24
    {
        /// <summary>
        /// Returns the whole page as one string. With an empty list the body holds only the
        /// optional object, and the page still runs its print-and-close script.
        /// </summary>
        public string GetTicketText(List<SkipJobDetails> data, TextTicketSettings settings)
        {
            var txt = new StringBuilder();
            txt.Append("<!DOCTYPE html>\r\n<html>");
            txt.Append("\r\n");
            txt.Append("<head>");
            txt.Append("\r\n");
            // Doubled braces are escapes for string.Format and come out as single braces in the
            // page.
            string css =
@"<style>
    body {{
        margin: 0;
        padding: 0;
        line-height: 4.2mm;
    }}

    textarea {{
        width: 216mm;
        height: 202mm;
        line-height: 4.2mm;
        background-color: white;
        color: black;
        border: none;
        font-size: 10pt;
        margin: 0;
        padding: 0;
        overflow: auto;
    }}

    div {{
        margin: 0;
        padding: 0;
        line-height: 4.2mm;
        height: 202mm;
    }}
</style>";
            txt.Append(string.Format(css, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            // With UseVbScriptPrint, the onload handler calls the VBScript Print routine defined
            // below; otherwise it calls the browser's own print.
            string printCommand = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            // {0} receives the print call, and the one-millisecond timer then closes the window
            // after that call has returned.
            string script =
@"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            txt.Append(string.Format(script, printCommand));

            if (settings.UseVbScriptPrint)
            {
                // Print calls ExecWB on the element with id WB, passing the don't-prompt option,
                // so the job goes to the printer without a dialog. The object tag written in the
                // body supplies that WB element, and both are written only under the same setting.
                txt.Append("<script language=\"VBScript\">" +
                "\r\n    sub Print()" +
                "\r\n        OLECMDID_PRINT = 6" +                    // Command to specify Print dialog window
	            "\r\n        OLECMDEXECOPT_DONTPROMPTUSER = 2" +
	            "\r\n        OLECMDEXECOPT_PROMPTUSER = 1" +
	            "\r\n        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)" +
                "\r\n    End Sub" +
                "\r\n</script>");
            }

            txt.Append("</head>\r\n");
            txt.Append("<body onload=\"window_onload();\">\r\n");



            if (settings.UseVbScriptPrint)
                txt.Append("<object id=\"WB\" width=\"0\" height=\"0\" classid=\"CLSID:8856F961-340A-11D0-A96B-00C04FD705A2\"> " +
                            "</object>");
            // Each ticket becomes one textarea. A textarea keeps its whitespace, so the spaces and
            // line breaks below are what position each field.
            foreach (var ticket in data)
            {
                txt.Append("<textarea readonly=\"readonly\">");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                // After four blank lines, the first printed line holds the time in 7 columns, then
                // the type in 15.
                txt.Append(new string(' ', 4));
                txt.Append(PadField(ticket.Time, 7));
                txt.Append(new string(' ', 2));

                txt.Append(PadField(ticket.Type, 15));

                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");

                txt.Append(new string(' ', 2));
                // Every branch writes exactly 15 characters so the date keeps its column. PAID is
                // 4 letters plus 11 spaces, the To Pay Card and To Pay Cash labels are 11 plus 4,
                // To Pay Cheque is 13 plus 2, and the default customer order number is padded or
                // cut to 15.
                switch (ticket.PaymentType)
                {
                    case 7:
                        txt.Append("PAID");
                        txt.Append(new string(' ', 11));
                        break;
                    case 3:
                        txt.Append("To Pay Card");
                        txt.Append(new string(' ', 4));
                        break;
                    case 2:
                        txt.Append("To Pay Cash");
                        txt.Append(new string(' ', 4));
                        break;
                    case 4:
                        txt.Append("To Pay Cheque");
                        txt.Append(new string(' ', 2));
                        break;
                    default:
                        txt.Append(PadField(ticket.CustomerOrderNo, 15));
                        break;
                }
                txt.Append(new string(' ', 1));
                txt.Append(PadField(ticket.Date, 10));
                txt.Append(new string(' ', 2));
                txt.Append(PadField(ticket.TicketNo, 13));
                txt.Append(new string(' ', 3));
                txt.Append(PadField(ticket.ProductCode, 8));
                txt.Append(new string(' ', 3));
                // The permit date-in and the first five characters of the expiry appear only for
                // permitted jobs; otherwise the slot is filled with spaces before the CASH or
                // ACCOUNT marker.
                if (ticket.HasPermit)
                {
                    txt.Append(PadField(ticket.DateIn.ToString(), 5));
                    txt.Append(new string(' ', 1));
                    txt.Append(PadField(!string.IsNullOrEmpty(ticket.PermitExpiry) ? ticket.PermitExpiry.Substring(0, 5) : "", 8));
                }
                else
                {
                    txt.Append(new string(' ', 15));
                }

                if (ticket.CashSale)
                {
                    txt.Append("CASH");
                }
                else
                {
                    txt.Append("ACCOUNT");
                }
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");

                // Account lines go to lines2 for the left column, and delivery lines go to lines
                // for the right. Only non-empty parts are stored, packed upwards so blanks leave
                // no gap. Each array takes at most seven entries (name, four lines, postcode,
                // contact), which matches its size. Slots left null print as blanks through
                // PadField.
                string[] lines = new string[7];
                string[] lines2 = new string[7];
                int l1 = 0;
                int l2 = 0;

                if (!string.IsNullOrEmpty(ticket.AccountAddressName))
                {
                    lines2[l1] = ticket.AccountAddressName;
                    l1++;
                }

                if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                {
                    lines[l2] = ticket.DeliveryAddressName;
                    l2++;
                }

                if (!string.IsNullOrEmpty(ticket.AccountAddressLine1))
                {
                    lines2[l1] = ticket.AccountAddressLine1;
                    l1++;
                }

                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                {
                    lines[l2] = ticket.DeliveryAddressLine1;
                    l2++;
                }

                if (!string.IsNullOrEmpty(ticket.AccountAddressLine2))
                {
                    lines2[l1] = ticket.AccountAddressLine2;
                    l1++;
                }

                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                {
                    lines[l2] = ticket.DeliveryAddressLine2;
                    l2++;
                }

                if (!string.IsNullOrEmpty(ticket.AccountAddressLine3))
                {
                    lines2[l1] = ticket.AccountAddressLine3;
                    l1++;
                }

                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                {
                    lines[l2] = ticket.DeliveryAddressLine3;
                    l2++;
                }

                if (!string.IsNullOrEmpty(ticket.AccountAddressLine4))
                {
                    lines2[l1] = ticket.AccountAddressLine4;
                    l1++;
                }

                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                {
                    lines[l2] = ticket.DeliveryAddressLine4;
                    l2++;
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressPostcode))
                {
                    lines2[l1] = ticket.AccountAddressPostcode;
                    l1++;
                }

                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                {
                    lines[l2] = ticket.DeliveryAddressPostcode;
                    l2++;
                }
                // The contact and phone line is added to both columns only when the job has an
                // order id.
                if (ticket.OrderId.HasValue)
                {
                    lines2[l1] = string.Format("{0} {1}", ticket.Contact, ticket.ContactTel);
                    l1++;
                }
                if (ticket.OrderId.HasValue)
                {
                    lines[l2] = string.Format("{0} {1}", ticket.Contact, ticket.ContactTel);
                    l2++;
                }

                // Seven rows follow, each with a 5-space indent, the account entry in 36 columns,
                // a 5-space gutter, then the delivery entry in 27. Each entry gets a leading
                // space, which counts toward its width.
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[0], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[0], 27));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[1], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[1], 27));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[2], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[2], 27));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[3], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[3], 27));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[4], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[4], 27));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[5], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[5], 27));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines2[6], 36));
                txt.Append(new string(' ', 5));
                txt.Append(PadField(" " + lines[6], 27));

                txt.Append("\r\n");
                txt.Append("\r\n");

                // Null notes are passed as empty, since SplitLines calls StartsWith on them; lines
                // are wrapped to 40 characters and padded to 45.
                var arrNotes = SplitLines(ticket.Notes ?? "", 40, 3);

                // Exactly three note rows are written; any row SplitLines left null comes out as
                // 45 spaces.
                txt.Append(new string(' ', 5));
                txt.Append(PadField(arrNotes[0], 45));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(arrNotes[1], 45));
                txt.Append("\r\n");

                txt.Append(new string(' ', 5));
                txt.Append(PadField(arrNotes[2], 45));
                txt.Append("\r\n");


                txt.Append("\r\n");


                // Money rows start at column 50, and each label plus its right-aligned value width
                // totals 26: Additional 10+16, Licence 7+19, Tonnage 7+19, NETT 4+22, VAT 3+23,
                // Gross 5+21. Every figure therefore ends at column 76. Values get two decimals, a
                // value whose text is empty prints 0.00, and any pound sign in the formatted text
                // is removed.
                txt.Append(new string(' ', 50));
                txt.Append("Additional");
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.AdditionalChargesWOutPermit.ToString()) ? string.Format("{0:f2}", ticket.AdditionalChargesWOutPermit).Replace("£", "") : "0.00", 16, true));
                txt.Append("\r\n");

                txt.Append(new string(' ', 50));
                txt.Append("Licence");
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.PermitPrice.ToString()) ? string.Format("{0:f2}", ticket.PermitPrice).Replace("£", "") : "0.00", 19, true));

                txt.Append("\r\n");

                txt.Append(new string(' ', 50));
                txt.Append("Tonnage");
                txt.Append(PadField(ticket.TonnageNett != null ? string.Format("{0:f2}", ticket.TonnageNett) : "0.00", 19, true));
                txt.Append("\r\n");

                txt.Append(new string(' ', 50));
                txt.Append("NETT");
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.PaymentAmount.ToString()) ? string.Format("{0:f2}", ticket.PaymentAmount).Replace("£", "") : "0.00", 22, true));
                txt.Append("\r\n");

                txt.Append(new string(' ', 50));
                txt.Append("VAT");
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.PaymentVATIncExtraChrgs.ToString()) ? string.Format("{0:f2}", ticket.PaymentVATIncExtraChrgs).Replace("£", "") : "0.00", 23, true));
                txt.Append("\r\n");

                // The vehicle is right-aligned in 11 columns after a 3-space indent, so with the
                // 36 spaces that follow, Gross still starts at column 50 (3+11+36).
                txt.Append(new string(' ', 3));
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.Vehicle) ? ticket.Vehicle : "", 11, true));
                txt.Append(new string(' ', 36));
                txt.Append("Gross");
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.PaymentTotalIncExtraChrgs.ToString()) ? string.Format("{0:f2}", ticket.PaymentTotalIncExtraChrgs).Replace("£", "") : "0.00", 21, true));
                txt.Append("\r\n");

                txt.Append(new string(' ', 3));
                // The driver is right-aligned in 15 columns beneath the vehicle.
                txt.Append(PadField(!string.IsNullOrEmpty(ticket.Driver) ? ticket.Driver : "", 15, true));

                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append(new string(' ', 20));
                txt.Append(PadField(ticket.WasteTypeEWCDesc, 25));

                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");
                txt.Append("\r\n");

                // Starting at column 29, each SIC code character is followed by a space, so 12345
                // prints as 1 2 3 4 5, one character every two columns.
                txt.Append(new string(' ', 29));
                if (!string.IsNullOrEmpty(ticket.SICCode))
                {
                    foreach (char item in ticket.SICCode)
                    {
                        txt.Append(PadField(item.ToString(), 1));
                        txt.Append(new string(' ', 1));
                    }
                }
                txt.Append("\r\n");
                txt.Append("\r\n");


                txt.Append(new string(' ', 22));
                // The EWC code line closes the textarea straight after its 20 columns, with no
                // trailing line break.
                txt.Append("EWC Code:");
                txt.Append(PadField(ticket.WasteTypeEWCCode, 20));
                txt.Append("</textarea>");
            }

            txt.Append("</body>");
            txt.Append("\r\n");
            txt.Append("</html>");
            txt.Append("\r\n");

            return txt.ToString();
        }
        /// <summary>
        /// Returns the field cut or padded to exactly padding characters, right-aligned when
        /// padFront is set; null counts as empty. For example, ("AB", 5) gives AB plus three
        /// spaces, with padFront it gives three spaces then AB, and ("ABCDEFG", 5) gives ABCDE.
        /// Encoding happens after padding, so the width counts characters as displayed: an
        /// ampersand takes one column on screen although its encoded form is longer in the markup.
        /// </summary>
        string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            string padded;
            if (field.Length < padding)
                if (padFront)
                    padded = new string(' ', padding - field.Length) + field;
                else
                    padded = field + new string(' ', padding - field.Length);
            else
                padded = field.Substring(0, padding);
            return WebUtility.HtmlEncode(padded);
        }

        /// <summary>
        /// Wraps field into at most maxLines pieces of up to maxLength characters; a leading ", "
        /// is dropped and line breaks become spaces. A piece longer than the limit is cut at its
        /// last space, or hard at maxLength if it has none, and the rest is trimmed and carried on.
        /// Tracing "the quick brown fox" with a limit of 10: the first 10 characters end in a
        /// space, so the piece is "the quick", and "brown fox" (9 characters) fills the second
        /// entry. Text beyond maxLines is dropped, and unused entries stay null.
        /// </summary>
        string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int k = 0;
            string[] arr = new string[maxLines];
            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && k < maxLines)
            {
                var val = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    arr[k] = val;
                    field = "";
                }
                else
                {
                    arr[k] = val.Contains(' ') ? val.Substring(0, val.LastIndexOf(' ')) : val;
                    field = field.Substring(arr[k].Length).TrimStart();
                }
                k++;
            }
            return arr;
        }
    }
}
