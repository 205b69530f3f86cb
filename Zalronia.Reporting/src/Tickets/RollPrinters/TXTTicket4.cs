/*
 * Builds one HTML page as a single string for printing tickets from a browser, with one styled,
 * read-only textarea per ticket. GetTicketText writes the head first: CSS filled from the
 * settings, an onload script that prints and then closes the window, and, when UseVbScriptPrint is
 * set, a VBScript print sub with its matching object element. It then lays out each ticket as
 * fixed-width text lines. Every field passes through PadField, which fixes its width and
 * HTML-encodes it. The method also rewrites each ticket's Notes in place.
 */
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Builds one HTML page with a fixed-width textarea per ticket, with fields placed by column to
    /// land on preprinted stationery.
    /// </summary>
    public class TXTTicket4
    {
        /// <summary>
        /// Returns the whole document; an empty list gives a page with no textareas, and null data
        /// or settings throws before anything is returned.
        /// </summary>
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            StringBuilder ticket = new StringBuilder();
            ticket.Append("<html>");
            ticket.Append("\r\n");
            ticket.Append("<head>");
            ticket.Append("\r\n");

            // Doubled braces are literal CSS braces for string.Format; {0} line height, {1} width,
            // {2} height, {3} font size.
            const string style = @"<style>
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
            // Only LineHeight, TextAreaWidth and TextAreaHeight get "mm" appended, so a LineHeight
            // of 4 becomes "line-height: 4mm"; FontSize is inserted as is and must carry its own
            // unit.
            ticket.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // Print() is the VBScript sub appended below, which exists only when UseVbScriptPrint
            // is set; otherwise the browser's own print is called.
            string printFunction = settings.UseVbScriptPrint ? "Print();" : "window.print();";
            // window_onload is called from the body's onload attribute; the 1 ms timeout closes
            // the window right after the print call returns.
            const string jsBody = @"<script>
    function window_onload(){{
        {0}
        setTimeout(function(){{window.close();}}, 1);
    }}
</script>
";
            ticket.Append(string.Format(jsBody, printFunction));

            if (settings.UseVbScriptPrint)
            {
                // The sub calls ExecWB on the element with id WB, passing the value 2 as its
                // option argument.
                ticket.Append(@"<script language=""VBScript"">
    sub Print()
        OLECMDID_PRINT = 6
        OLECMDEXECOPT_DONTPROMPTUSER = 2
        OLECMDEXECOPT_PROMPTUSER = 1
        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)
    End Sub
</script>");
            }
            ticket.Append("</head>" + "\r\n");

            // Printing starts only when the whole page, with every ticket textarea, has loaded.
            ticket.Append("<body onload=\"window_onload();\">" + "\r\n");
            // The VBScript Print sub refers to this element by id WB, so both are gated by the
            // same flag and must stay together.
            if (settings.UseVbScriptPrint)
                ticket.Append(
                    @"<object id=""WB"" width=""0"" height=""0"" classid=""CLSID:8856F961-340A-11D0-A96B-00C04FD705A2""> </object>");
            foreach (PdfTicket item in data)
            {
                // Every ticket gets its own textarea, sized by the shared CSS, so each ticket
                // occupies one fixed-size block.
                ticket.Append("<textarea readonly=\"readonly\">");

                // Each PadField width and gap is a fixed column on the stationery; changing one
                // shifts every later field on the line.
                ticket.Append(new string(' ', 5));
                // The first line is 5 + 22 + 9 + 21 + 21 = 78 characters wide.
                ticket.Append(PadField(item.AccountName, 22));
                ticket.Append(new string(' ', 9));
                ticket.Append(PadField(item.TicketNo, 21));
                ticket.Append(PadField(item.OutletName, 21));
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                // The 36 + 14 = 50 spaces put Vehicle at column 50, the same column where
                // SupplierName starts on the next line.
                ticket.Append(new string(' ', 36));
                ticket.Append(new string(' ', 14));
                ticket.Append(PadField(item.Vehicle, 25));
                ticket.Append("\r\n");

                // Seven slots: account number, up to five address parts and the order contact.
                // Slots not filled stay null and PadField prints them as blanks.
                string[] addressLines = new string[7];

                // i always points at the next free slot, so present parts pack upward. Example:
                // with only DeliveryAddressLine1 and the postcode set, they take slots 1 and 2,
                // the contact of an order takes slot 3, and slots 4–6 print as blank lines.
                int i = 0;
                addressLines[i] = item.AccountNo;
                i++;
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
                {
                    addressLines[i] = item.DeliveryAddressLine1;
                    i++;

                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine2))
                {
                    addressLines[i] = item.DeliveryAddressLine2;
                    i++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine3))
                {
                    addressLines[i] = item.DeliveryAddressLine3;
                    i++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine4))
                {
                    addressLines[i] = item.DeliveryAddressLine4;
                    i++;

                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode))
                {
                    addressLines[i] = item.DeliveryAddressPostcode;
                    i++;

                }
                // For an order with all five address parts present, this fills the last slot
                // (index 6).
                if (item.IsOrder)
                {
                    addressLines[i] = string.Format("{0} {1}", " " + item.DeliveryAddressContactName,
                        item.DeliveryAddressContactTel);
                    i++;
                }

                // The leading space counts toward the 36-character width, and a null slot prints
                // as 36 blanks that hold the column.
                ticket.Append(PadField(" " + addressLines[0], 36));
                ticket.Append(new string(' ', 14));
                ticket.Append(PadField(item.SupplierName, 25));
                ticket.Append("\r\n");
                ticket.Append(PadField(" " + addressLines[1], 36));
                ticket.Append(new string(' ', 18));
                ticket.Append(PadField(item.Supplierlicense, 20));
                ticket.Append("\r\n");
                ticket.Append(PadField(" " + addressLines[2], 36));
                ticket.Append("\r\n");
                ticket.Append(PadField(" " + addressLines[3], 36));
                ticket.Append(new string(' ', 9));
                // The label starts at column 36 + 9 = 45 and is 15 characters long, so HaulierRef
                // begins at column 60.
                ticket.Append("Conv. Note No: ");
                ticket.Append(PadField(item.HaulierRef, 10));
                ticket.Append("\r\n");
                ticket.Append(PadField(" " + addressLines[4], 36));
                // The SIC code is printed only for outlet codes "wm" or "lf", compared without
                // case.
                if (!string.IsNullOrEmpty(item.OutletCode) && (item.OutletCode.ToLower() == "wm" || item.OutletCode.ToLower() == "lf"))
                {
                    ticket.Append(new string(' ', 9));
                    ticket.Append("SIC CODE: ");
                    ticket.Append(PadField(item.SICCode, 10));
                }
                ticket.Append("\r\n");
                ticket.Append(PadField(" " + addressLines[5], 36));
                ticket.Append("\r\n");
                ticket.Append(PadField(" " + addressLines[6], 36));
                ticket.Append("\r\n");

                ticket.Append("\r\n");
                ticket.Append("\r\n");
                // " dd-MM-yyyy" is 11 characters, padded to 12; with no date, the 12 columns stay
                // blank.
                string date = item.Date.HasValue ? " " + ((DateTime)item.Date).ToString("dd-MM-yyyy") : "";

                ticket.Append(PadField(date, 12));

                // The item-level order number takes precedence, and the ticket-level one is used
                // only when it is null or empty.
                if (!string.IsNullOrEmpty(item.ItemCustomerOrderNo))
                {
                    ticket.Append(PadField(item.ItemCustomerOrderNo, 30));
                }
                else
                {
                    ticket.Append(PadField(item.CustomerOrderNo, 30));
                }
                // The date and order columns plus the five numeric fields add up to 12 + 30 + 7 +
                // 6 + 7 + 7 + 7 = 76 characters.
                ticket.Append(PadField(StringHelper.RemoveAppendingZerosAndDot(item.Quantity), 7));
                ticket.Append(PadField(item.Unit, 6));
                ticket.Append(PadField(StringHelper.RemoveAppendingZerosAndDot(item.GrossWeight), 7));
                ticket.Append(PadField(StringHelper.RemoveAppendingZerosAndDot(item.TareWeight), 7));
                ticket.Append(PadField(StringHelper.RemoveAppendingZerosAndDot(item.NetWeight), 7));
                ticket.Append("\r\n");
                // "HH" is 24-hour here, unlike the PDF ticket's "hh".
                string time = item.Date.HasValue ? " " + ((DateTime)item.Date).ToString("HH:mm:ss") : "";
                // The time fills 24 columns so ProductDescription starts at column 24, the same
                // column where ProductExtraDescription starts after the 24 spaces on the next
                // line.
                ticket.Append(PadField(time, 24));
                ticket.Append(PadField(item.ProductDescription, 40));
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 24));
                ticket.Append(PadField(item.ProductExtraDescription, 24));
                // The type codes are joined with single spaces and cut to 30 characters as a
                // whole.
                ticket.Append(PadField("Consec. N: " + item.GrossWeightType + " " + item.TareWeightType, 30));

                ticket.Append("\r\n");

                ticket.Append("\r\n");
                ticket.Append("\r\n");

                if (!string.IsNullOrEmpty(item.Notes))
                {
                    // This changes the caller's item. Newlines become spaces so the note stays on
                    // its two fixed lines.
                    item.Notes = " " + item.Notes.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
                }

                // The first 37 characters go on this line; lines 502–516 print the rest.
                ticket.Append(PadField(item.Notes, 37));
                // "NETT: " sits at column 37 + 17 = 54, and the value is right-aligned in columns
                // 60–71 with any "£" removed; a missing value prints "0.00".
                if (item.PrintCashValues)
                {
                    ticket.Append(new string(' ', 17));
                    ticket.Append("NETT: ");
                    ticket.Append(
                        PadField(!string.IsNullOrEmpty(item.PaymentNett) ? item.PaymentNett.Replace("£", "") : "0.00", 12, true));
                    ticket.Append("\r\n");
                }
                else
                {
                    ticket.Append("\r\n");
                }

                // The length includes the leading space added when the note was rewritten above.
                if (!string.IsNullOrEmpty(item.Notes) && (item.Notes.Length > 37))
                {
                    // The second line takes characters 37 to 71 (35 chars) at most; anything past
                    // 72 characters is dropped.
                    if ((item.Notes.Length - 37) > 36)
                    {
                        ticket.Append(" " + PadField(item.Notes.Substring(37, 35), 53));
                    }
                    else
                    {
                        // A note of length 73 leaves 36 characters, so it takes this branch and
                        // prints all 36.
                        ticket.Append(" " + PadField(item.Notes.Substring(37), 53));
                    }

                }
                else
                {
                    // 54 spaces match the width of the branches above (1 + 53) so "VAT:" stays in
                    // the same column.
                    ticket.Append(PadField(" ", 54));
                }


                // "VAT:  " and "TOTAL:" are also 6 characters starting at column 54, so all three
                // amounts line up in columns 60–71.
                if (item.PrintCashValues)
                {
                    ticket.Append("VAT:  ");
                    ticket.Append(
                        PadField(!string.IsNullOrEmpty(item.PaymentVatt) ? item.PaymentVatt.Replace("£", "") : "0.00", 12, true));
                    ticket.Append("\r\n");
                    ticket.Append(new string(' ', 54));
                    ticket.Append("TOTAL:");
                    ticket.Append(PadField(!string.IsNullOrEmpty(item.PaymentGross) ? item.PaymentGross.Replace("£", "") : "0.00", 12, true));
                    ticket.Append("\r\n");
                }
                else
                {
                    // The first break ends the notes line and the second stands in for the TOTAL
                    // line, so the lines below stay at the same height as when cash values are
                    // printed.
                    ticket.Append("\r\n\r\n");
                }

                ticket.Append("\r\n");
                ticket.Append("\r\n");

                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");



                // The title is indented 20 columns and followed by three blank lines inside the
                // textarea.
                ticket.Append(new string(' ', 20));
                ticket.Append("WEIGHBRIDGE TICKET" + "\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("</textarea>");
            }
            ticket.Append("</body>");
            ticket.Append("\r\n");
            ticket.Append("</html>");
            ticket.Append("\r\n");
            return ticket.ToString();
        }

        /// <summary>
        /// Pads to exactly padding characters, truncating longer values; padFront right-aligns.
        /// Padding and truncation count characters before HTML encoding, so "&amp;" becomes
        /// "&amp;amp;" after the width is fixed.
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            // Null is treated as empty, so a missing value becomes padding blanks only.
            field = string.IsNullOrEmpty(field) ? "" : field;
            // Examples: PadField("ABC", 5) gives "ABC  ", with padFront it gives "  ABC", and
            // PadField("ABCDEF", 5) gives "ABCDE".
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));

            return WebUtility.HtmlEncode(padFront ? new string(' ', padding - field.Length) + field : field + new string(' ', padding - field.Length));
        }
    }
}
