/*
 * Builds one HTML page that prints a batch of material job tickets as fixed-column plain text, one
 * read-only textarea per job, and calls print and close when the page loads. GetTicketText places
 * each value by appending runs of spaces followed by a fixed-width field, so every column position
 * is a character count along its row. PadField pads or truncates each value to its width and
 * HTML-encodes it. SplitLines wraps long text into a fixed number of lines. The ticket body then
 * takes one of two layouts, chosen by whether the outlet code is PVOL or SVOL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static FenbeNia.MaterialJobHelper;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    /// <summary>
    /// Holds no state; each call to GetTicketText builds its page from scratch.
    /// </summary>
    public class TXTMaterialTicket31 
    {
        /// <summary>
        /// Settings supply the line height and textarea size in millimetres for the style block. An
        /// empty list gives a page with no textareas, and a null list throws when the foreach
        /// starts.
        /// </summary>
        public string GetTicketText(List<MaterialJobDetails> data, TextTicketSettings settings)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\r\n<html>");
            sb.Append("\r\n");
            sb.Append("<head>");
            sb.Append("\r\n");
            // Braces are doubled because string.Format reads single braces as placeholders: {0} is
            // the line height, {1} the textarea width and {2} its height.
            var style = @"<style>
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
                                font-size: 10pt;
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

            sb.Append(string.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // Opens the print dialog on load, then schedules the window to close after a 1 ms
            // timeout.
            sb.Append(@"<script>
                    function window_onload(){
                        window.print();
                        setTimeout(function(){window.close();}, 1);   
                    }
                </script>
                ");
            sb.Append("</head>\r\n");
            sb.Append("<body onload=\"window_onload();\">\r\n\r\n\r\n");



            // Each job gets its own textarea, so each ticket is sized by the style rules.
            foreach (var td in data)
            {
                sb.Append("<textarea readonly=\"readonly\">");
                // HTML parsing drops a newline that comes directly after the textarea start tag,
                // so the two dot lines take the first two rows and the ticket number lands on the
                // third.
                sb.Append("\r\n.\r\n.\r\n");

                sb.Append(new string(' ', 77));
                sb.Append(PadField(td.TicketNo, 15, false));
                sb.Append("\r\n\r\n");
                sb.Append(new string(' ', 77));
                // Only the first job item is read here and in the rest of the layout, so each job
                // is expected to carry at least one item.
                sb.Append(PadField(td.JobItems.FirstOrDefault().UnitOfSaleDesc, 15, false));
                sb.Append("\r\n\r\n");
                sb.Append(new string(' ', 77));
                sb.Append(PadField(td.Date, 10, false));
                sb.Append("\r\n\r\n");

                // Each non-empty part is joined with ", ". When the name is empty, the string
                // starts with ", " (for example ", A, B"), and SplitLines strips that prefix.
                string deliveryAddress = "";
                string accountAddress = "";
                if (!string.IsNullOrEmpty(td.AccountName)) accountAddress += td.AccountName;
                if (!string.IsNullOrEmpty(td.AccountAddressLine1)) accountAddress += ", " + td.AccountAddressLine1;
                if (!string.IsNullOrEmpty(td.AccountAddressLine2)) accountAddress += ", " + td.AccountAddressLine2;
                if (!string.IsNullOrEmpty(td.AccountAddressLine3)) accountAddress += ", " + td.AccountAddressLine3;
                if (!string.IsNullOrEmpty(td.AccountAddressLine4)) accountAddress += ", " + td.AccountAddressLine4;
                if (!string.IsNullOrEmpty(td.AccountAddressPostcode)) accountAddress += ", " + td.AccountAddressPostcode;
                if (!string.IsNullOrEmpty(td.DeliveryAddressName)) deliveryAddress += td.DeliveryAddressName;
                if (!string.IsNullOrEmpty(td.DeliveryAddressLine1)) deliveryAddress += ", " + td.DeliveryAddressLine1;
                if (!string.IsNullOrEmpty(td.DeliveryAddressLine2)) deliveryAddress += ", " + td.DeliveryAddressLine2;
                if (!string.IsNullOrEmpty(td.DeliveryAddressLine3)) deliveryAddress += ", " + td.DeliveryAddressLine3;
                if (!string.IsNullOrEmpty(td.DeliveryAddressLine4)) deliveryAddress += ", " + td.DeliveryAddressLine4;
                if (!string.IsNullOrEmpty(td.DeliveryAddressPostcode)) deliveryAddress += ", " + td.DeliveryAddressPostcode;

                // Each address wraps to at most two lines of 55 characters, and text past the
                // second line is dropped. An unused slot stays null and prints as blanks.
                string[] accountAddressLines = SplitLines(accountAddress, 55, 2);
                string[] deliveryAddressLines = SplitLines(deliveryAddress, 55, 2);
                
                sb.Append(new string(' ', 72)); // 72
                sb.Append(PadField(td.AccountNo.ToUpper(), 25, false));
                sb.Append("\r\n");
                sb.Append(new string(' ', 2));  // 2
                // The added space counts toward the 55-column width, so a wrapped line of a full
                // 55 characters loses its last character when PadField truncates it.
                sb.Append(PadField(" " + accountAddressLines[0], 55, false));
                sb.Append(new string(' ', 15));
                sb.Append(PadField("SIC Code: " + (td.JobItems != null ? td.JobItems.FirstOrDefault().SICCode : ""), 25, false));
                sb.Append("\r\n");
                sb.Append(new string(' ', 2));
                sb.Append(PadField(" " + accountAddressLines[1], 55, false));
                sb.Append(new string(' ', 15));
                sb.Append(PadField(td.CustomerOrderNo, 25, false));

                sb.Append("\r\n\r\n");

                // A non-empty OutletCode alone decides the layout, and TipOutletCode is checked
                // only when OutletCode is empty. For example, OutletCode "abc" with TipOutletCode
                // "PVOL" takes the other layout. Both codes are compared in upper case.
                if (!string.IsNullOrEmpty(td.OutletCode) ? td.OutletCode.ToUpper() == "PVOL" || td.OutletCode.ToUpper() == "SVOL" :
                    (!string.IsNullOrEmpty(td.TipOutletCode) ? td.TipOutletCode.ToUpper() == "PVOL" || td.TipOutletCode.ToUpper() == "SVOL" : false))
                {
                    sb.Append(new string(' ', 70));
                    // Both paths use the same number of rows. The short path writes the product,
                    // one break and then the two breaks below, which leaves a blank row. The long
                    // path writes its second product line in that row, starting at the same column
                    // 70.
                    if (td.JobItems.FirstOrDefault().Product.Length <= 27)
                    {
                        sb.Append(PadField(td.JobItems.FirstOrDefault().Product != null ? td.JobItems.FirstOrDefault().Product : "", 27, false));
                        sb.Append("\r\n");
                    }
                    else
                    {
                        string[] productLines = SplitLines(td.JobItems.FirstOrDefault().Product, 27, 2);
                        sb.Append(PadField(productLines[0], 27, false));
                        sb.Append("\r\n");
                        sb.Append(new string(' ', 70));
                        sb.Append(PadField(productLines[1], 27, false));
                    }
                    
                    sb.Append("\r\n\r\n");
                    sb.Append(new string(' ', 9)); //9
                    sb.Append(PadField(td.JobItems.FirstOrDefault().Contact, 25, false));
                    sb.Append(new string(' ', 37)); // 37
                    sb.Append(PadField(td.JobItems.FirstOrDefault().ContactTel, 15, false));
                    sb.Append("\r\n\r\n");
                    sb.Append(new string(' ', 71)); // 71
                    sb.Append(PadField(td.Driver, 13, false));
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 5)); // 5
                    sb.Append(PadField(" " + deliveryAddressLines[0], 55, false));
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 5)); // 5
                    sb.Append(PadField(" " + deliveryAddressLines[1], 55, false));
                    sb.Append(new string(' ', 11)); // 11
                    sb.Append(PadField(td.Vehicle, 10, false));
                    sb.Append("\r\n\r\n\r\n");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 9)); // 9
                    sb.Append(PadField(td.Time, 13, false));
                    sb.Append(new string(' ', 5)); // 5
                    // The authorisation text appears only when an auth number is present;
                    // otherwise the 60 columns are blank.
                    sb.Append(PadField(!string.IsNullOrEmpty(td.PaymentCreditAuthNo) ? "AUTHORISATION CODE : " + td.PaymentCreditAuthNo : "", 60, false));
                    var item = td.JobItems.FirstOrDefault();
                    sb.Append("\r\n\r\n\r\n\r\n\r\n");
                    sb.Append(new string(' ', 3)); // 3
                    sb.Append(PadField(item.ProductCode, 10, false));
                    sb.Append(new string(' ', 5)); // 5
                    sb.Append(PadField(item.RMCAggregateSize, 10, false));
                    sb.Append(new string(' ', 6)); // 6
                    sb.Append(PadField(item.RMCCementType, 5, false));
                    sb.Append(new string(' ', 6)); // 6
                    sb.Append(PadField(item.RMCMixDescription, 5, false));
                    sb.Append(new string(' ', 5)); // 5
                    sb.Append(PadField(item.RMCClassCode, 10, false));
                    sb.Append("\r\n\r\n");
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 3)); // 3
                    sb.Append(PadField(item.RMCMinCementContent, 10, false));
                    sb.Append(new string(' ', 10)); // 10
                    // A blank 10-character field keeps the batch code at its column: 3+10+10+10+10
                    // = 43.
                    sb.Append(PadField("", 10, false));
                    sb.Append(new string(' ', 10)); // 10
                    sb.Append(PadField(item.RMCBatchCode, 10, false));
                    sb.Append(new string(' ', 35)); // 35
                    // Qty uses default formatting here, while the other layout formats it with two
                    // decimals.
                    sb.Append(PadField(td.JobItems.FirstOrDefault().Qty.ToString(), 7, false));
                    sb.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n"); // 10
                    // Totals print only for cash sales whose PaymentType is not 6. The other path
                    // writes the same four line breaks, so the textarea keeps the same row count
                    // either way.
                    if (td.CashSale && td.PaymentType != 6)
                    {
                        sb.Append(new string(' ', 87)); // 87
                        // A null amount prints as 0.00. F2 follows the current culture, and the
                        // 8-column cut keeps the left part, so 123456.78 prints as 123456.7.
                        sb.Append(PadField(td.PaymentNett.GetValueOrDefault().ToString("F2"), 8, false));
                        sb.Append("\r\n\r\n");
                        sb.Append(new string(' ', 87)); // 87
                        sb.Append(PadField(td.PaymentVatt.GetValueOrDefault().ToString("F2"), 8, false));
                        sb.Append("\r\n\r\n");
                        sb.Append(new string(' ', 87)); // 87
                        sb.Append(PadField(td.PaymentGross.GetValueOrDefault().ToString("F2"), 8, false));
                    }
                    else
                    {
                        sb.Append("\r\n\r\n\r\n\r\n");
                    }
                }
                else
                {
                    sb.Append(new string(' ', 72)); // 72
                    sb.Append(PadField(td.JobItems.FirstOrDefault().ContactTel, 25, false));
                    // Builds "Product - EwcCode". A null product leaves only the code, and a null
                    // code leaves a trailing " - ".
                    string productString = (td.JobItems.FirstOrDefault().Product != null ? td.JobItems.FirstOrDefault().Product + " - " : "")
                                                + (td.JobItems.FirstOrDefault().EwcCode != null ? td.JobItems.FirstOrDefault().EwcCode : "");
                    sb.Append("\r\n\r\n");

                    sb.Append(new string(' ', 73));
                    // The contact name and phone follow the first product row in both paths. In
                    // the long path the second product line is added to that same row at column
                    // 14+23+4+13+19 = 73, which lines it up under the first line.
                    if (productString.Length <= 27)
                    {
                        sb.Append(PadField(productString != null ? productString : "", 27, false));
                        sb.Append("\r\n");
                        sb.Append(new string(' ', 14));
                        sb.Append(PadField(td.JobItems.FirstOrDefault().AccountData.Firstname, 23, false));
                        sb.Append(new string(' ', 4));
                        sb.Append(PadField(td.JobItems.FirstOrDefault().AccountData.Tel, 13, false));
                    }
                    else
                    {
                        string[] productLines = SplitLines(productString, 27, 2);
                        sb.Append(PadField(productLines[0], 27, false));
                        sb.Append("\r\n");
                        sb.Append(new string(' ', 14));
                        sb.Append(PadField(td.JobItems.FirstOrDefault().AccountData.Firstname, 23, false));
                        sb.Append(new string(' ', 4));
                        sb.Append(PadField(td.JobItems.FirstOrDefault().AccountData.Tel, 13, false));
                        sb.Append(new string(' ', 19));
                        sb.Append(PadField(productLines[1], 27, false));
                    }
                    sb.Append("\r\n");

                    sb.Append(new string(' ', 75)); // 75
                    // Both paths use two line breaks. A short vehicle type is followed by a blank
                    // row, and a long one fills that row with its second wrapped line at column
                    // 75.
                    if (td.VehicleType.Length <= 27)
                    {
                        sb.Append(PadField(td.VehicleType, 27, false));
                        sb.Append("\r\n\r\n");
                    }
                    else
                    {
                        string[] vehicleTypeLines = SplitLines(td.VehicleType, 27, 2);
                        sb.Append(PadField(vehicleTypeLines[0], 27, false));
                        sb.Append("\r\n");
                        sb.Append(new string(' ', 75)); // 75
                        sb.Append(PadField(vehicleTypeLines[1], 27, false));
                        sb.Append("\r\n");
                    }

                    sb.Append(new string(' ', 2)); // 2
                    sb.Append(PadField(" " + deliveryAddressLines[0], 55, false));
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 2)); // 2
                    sb.Append(PadField(" " + deliveryAddressLines[1], 55, false));
                    sb.Append(new string(' ', 5)); // 5
                    // The tip outlet name and waste code share one 35-column field that starts at
                    // column 2+55+5 = 62.
                    sb.Append(PadField(td.TipOutletName + " " + td.TipOutletWasteCode, 35, false));
                    sb.Append("\r\n\r\n\r\n");
                    sb.Append(new string(' ', 14)); // 14
                    sb.Append(PadField(td.SiteContact + " " + td.SiteContactNo, 30, false));
                    sb.Append(new string(' ', 18)); // 18
                    sb.Append(PadField(td.Driver + " " + td.Vehicle, 25, false));
                    sb.Append("\r\n");

                    sb.Append("\r\n\r\n\r\n\r\n");
                    sb.Append(new string(' ', 5)); // 5
                    sb.Append(PadField(td.Notes, 60, false));
                    sb.Append("\r\n");
                    sb.Append(new string(' ', 5));  // 5
                    // Payment types 7 and 3 both print the card label. An unlisted type, 6 among
                    // them, writes only 15 blank columns, which changes trailing spaces and not
                    // the row count.
                    switch (td.PaymentType)
                    {
                        case 7:
                            sb.Append(PadField("PAID  BY CARD", 60, false));
                            break;
                        case 3:
                            sb.Append(PadField("PAID  BY CARD", 60, false));
                            break;
                        case 2:
                            sb.Append(PadField("TO PAY CASH", 60, false));
                            break;
                        case 4:
                            sb.Append(PadField("TO PAY CHEQUE", 60, false));
                            break;
                        default:
                            sb.Append(PadField("", 15, false));
                            break;
                    }

                    sb.Append("\r\n");
                    // This line has no leading spaces, so the authorisation text starts at column
                    // 0.
                    sb.Append(PadField(!string.IsNullOrEmpty(td.PaymentCreditAuthNo) ? "AUTHORISATION CODE : " + td.PaymentCreditAuthNo : "", 60, false));
                    sb.Append("\r\n\r\n\r\n");
                    sb.Append(new string(' ', 87)); // 87
                    // Formats the quantity with two decimals, for example 2.5 as 2.50, right
                    // before the 8-column cut.
                    sb.Append(PadField(string.Format("{0:f2}", td.JobItems.FirstOrDefault().Qty), 8, false));
                    sb.Append("\r\n\r\n\r\n");
                    // Only the nett amount is conditional here; the breaks that follow are always
                    // written, so the rows below stay where they are.
                    if (td.CashSale && td.PaymentType != 6)
                    {
                        sb.Append(new string(' ', 87)); // 87
                        // This field and the gross amount are 9 columns wide, while the weight and
                        // VAT fields are 8.
                        sb.Append(PadField(td.PaymentNett.GetValueOrDefault().ToString("F2"), 9, false));
                    }

                    sb.Append("\r\n\r\n");
                    sb.Append(new string(' ', 87)); // 87

                    // The tip gross weight is printed on every ticket in this layout, whatever the
                    // payment type.
                    sb.Append(PadField(string.Format("{0:f2}", td.TipGrossWeight), 8, false));
                    sb.Append("\r\n\r\n\r\n\r\n");
                    // The VAT and gross block uses four line breaks, the same as the alternative
                    // path, so the ticket height does not depend on the payment.
                    if (td.CashSale && td.PaymentType != 6)
                    {
                        sb.Append("\r\n\r\n");
                        sb.Append(new string(' ', 87)); // 87
                        sb.Append(PadField(td.PaymentVatt.GetValueOrDefault().ToString("F2"), 8, false));
                        sb.Append("\r\n\r\n");
                        sb.Append(new string(' ', 87)); // 87
                        sb.Append(PadField(td.PaymentGross.GetValueOrDefault().ToString("F2"), 9, false));
                    }
                    else
                    {
                        sb.Append("\r\n\r\n\r\n\r\n");
                    }
                }

                // Each job's text ends here; the next job starts a new textarea.
                sb.Append("</textarea>");
            }
            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");
            sb.Append("\r\n");

            return sb.ToString();
        }

        /// <summary>
        /// A null or empty value becomes all spaces. A shorter value is padded to exactly padding
        /// characters, and a longer one is cut to its first padding characters. For example, ("AB",
        /// 5) gives "AB   " and ("ABCDEFG", 5) gives "ABCDE". Every call in this class passes false
        /// for padFront, so padding always goes after the text.
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length < padding)
                if (padFront)
                    return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
                else
                    return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            // Encoding comes after padding, so the column count is based on the raw characters. An
            // entity such as &amp; makes the markup longer but still renders as one column.
            return WebUtility.HtmlEncode(field.Substring(0, padding));
        }

        /// <summary>
        /// Returns an array of exactly maxLines entries, and slots the text does not reach stay
        /// null. Each pass takes up to maxLength characters and cuts back to the last space in that
        /// segment, or makes a hard cut when the segment has no space. For example, "AAAA BBBB
        /// CCCC" with maxLength 10 takes "AAAA BBBB " and keeps "AAAA BBBB", which leaves "CCCC"
        /// for the next line. Text left over after maxLines lines is discarded.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int i = 0;
            string[] result = new string[maxLines];
            // Removes the ", " prefix that an address gets when its first part is empty.
            if (field.StartsWith(", ")) field = field.Substring(2);
            // Line breaks become spaces so that wrapped text never breaks the fixed row layout.
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && i < maxLines)
            {
                string segment = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    result[i] = segment;
                    field = "";
                }
                else
                {
                    result[i] = segment.Contains(' ') ? segment.Substring(0, segment.LastIndexOf(' ')) : segment;
                    // The remainder starts at the cut point, and TrimStart drops the space there
                    // so the next line does not begin with it.
                    field = field.Substring(result[i].Length).TrimStart();
                }

                i++;
            }

            return result;
        }
    }
}
