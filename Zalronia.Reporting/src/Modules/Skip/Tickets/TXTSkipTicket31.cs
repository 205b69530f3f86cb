/*
 * Renders a list of skip jobs into one self-printing HTML page. Each job becomes a read-only
 * textarea whose text is laid out in fixed columns, built from runs of spaces and fixed counts of
 * newlines. GetTicketText drives the layout. It calls PadField to cut or pad every value to an
 * exact width and HTML-encode it, and SplitLines to word-wrap addresses, descriptions and products
 * into a fixed number of rows. A field's column comes only from the spaces appended before it on
 * its row, so changing any width or newline count shifts every later field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Dynamic;


using iTextSharp.text;
using iTextSharp.text.pdf;

using EPPlus = OfficeOpenXml;


using System.Web.UI.DataVisualization.Charting;

using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

using static FenbeNia.SkipJobHelper;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    /// <summary>
    /// Holds no state; each call builds a fresh page from its arguments alone.
    /// </summary>
    public class TXTSkipTicket31
    {
        /// <summary>
        /// Appends, in order, the page head, one textarea per job in list order, then the closing
        /// tags; an empty list gives a page with no textareas.
        /// </summary>
        public string GetTicketText(List<SkipJobDetails> data, TextTicketSettings settings)
        {
            StringBuilder ticket = new StringBuilder();
            ticket.Append("<!DOCTYPE html>\r\n<html>");
            ticket.Append("\r\n");
            ticket.Append("<head>");
            ticket.Append("\r\n");
            // Doubled braces are literal CSS braces for string.Format; {0} is the line height and
            // {1} and {2} the textarea width and height, all in millimetres.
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

            ticket.Append(string.Format(styles, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // On load the page opens the print dialog and then closes its window after a 1 ms
            // timeout.
            ticket.Append(@"<script>
                    function window_onload(){
                        window.print();                       
                        setTimeout(function(){window.close();}, 1);                      
                    }
                </script>
                ");

            ticket.Append("</head>\r\n");
            ticket.Append("<body onload=\"window_onload();\">\r\n");
            ticket.Append("\r\n\r\n\r\n\r\n");

            // Every job below must emit the same number of rows on every branch, or all later
            // fields of that ticket land on the wrong printed line.
            foreach (var job in data)
            {
                ticket.Append("<textarea readonly=\"readonly\">");

                // Title Row [Index 6 to 15]

                ticket.Append(@"
.
.
");
                // Ticket number, type and date all start at column 77, each followed by a blank
                // row.
                ticket.Append(new string(' ', 77));
                ticket.Append(PadField(job.TicketNo, 15, 'L'));
                ticket.Append(@"

");
                ticket.Append(new string(' ', 77));
                ticket.Append(PadField(job.Type, 15, 'L'));
                ticket.Append(@"

");
				ticket.Append(new string(' ', 77));
                ticket.Append(PadField(job.Date, 10, 'L'));
                ticket.Append(@"

");

                string deliveryAddress = "";
                string accountAddress = "";
                // Parts are joined with ", " and empty parts are skipped; if the first part is
                // empty the result starts with ", ", which SplitLines strips.
                if (!string.IsNullOrEmpty(job.AccountName))
                {
                    accountAddress += job.AccountName;
                }
                if (!string.IsNullOrEmpty(job.AccountAddressName))
                {
                    accountAddress += ", " + job.AccountAddressName;
                }
                if (!string.IsNullOrEmpty(job.AccountAddressLine1))
                {
                    accountAddress += ", " + job.AccountAddressLine1;
                }
                if (!string.IsNullOrEmpty(job.AccountAddressLine2))
                {
                    accountAddress += ", " + job.AccountAddressLine2;
                }
                if (!string.IsNullOrEmpty(job.AccountAddressLine3))
                {
                    accountAddress += ", " + job.AccountAddressLine3;
                }
                if (!string.IsNullOrEmpty(job.AccountAddressLine4))
                {
                    accountAddress += ", " + job.AccountAddressLine4;
                }
                if (!string.IsNullOrEmpty(job.AccountAddressPostcode))
                {
                    accountAddress += ", " + job.AccountAddressPostcode;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressName))
                {
                    deliveryAddress += job.DeliveryAddressName;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine1))
                {
                    deliveryAddress += ", " + job.DeliveryAddressLine1;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine2))
                {
                    deliveryAddress += ", " + job.DeliveryAddressLine2;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine3))
                {
                    deliveryAddress += ", " + job.DeliveryAddressLine3;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine4))
                {
                    deliveryAddress += ", " + job.DeliveryAddressLine4;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressPostcode))
                {
                    deliveryAddress += ", " + job.DeliveryAddressPostcode;
                }
                // Each address is wrapped at word boundaries into at most two 55-character rows;
                // text beyond two rows is dropped.
                string[] accLines = SplitLines(accountAddress, 55, 2);
                string[] delLines = SplitLines(deliveryAddress, 55, 2);

                ticket.Append(new string(' ', 72));
                // ToUpper is called directly, so AccountNo must not be null here.
                ticket.Append(PadField(job.AccountNo.ToUpper(), 25, 'L'));
                ticket.Append(@"
");
                ticket.Append(new string(' ', 2));
                // A missing second row comes back from SplitLines as null; " " + null is just " ",
                // so PadField prints a blank field.
                ticket.Append(PadField(" " + accLines[0], 55, 'L'));
                ticket.Append(new string(' ', 15));
                // 2 + 55 + 15 spaces put the SIC code and the customer order number at column 72,
                // in line with the account number above.
                ticket.Append(PadField("SIC Code: " + job.SICCode, 25, 'L'));
                ticket.Append(@"
");
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + accLines[1], 55, 'L'));
                ticket.Append(new string(' ', 15));
                ticket.Append(PadField(job.CustomerOrderNo,
                                       25, 'L'));
                ticket.Append(@"

");
                ticket.Append(new string(' ', 72));
                ticket.Append(PadField(job.ContactTel, 25, 'L'));

                // The EWC code is appended only when present, e.g. "Mixed waste - 17 09 04"; desc
                // is never null, because concatenating a null description gives an empty string.
                string desc = job.WasteTypeDescription + (!string.IsNullOrEmpty(job.WasteTypeEWCCode) ? " - " + job.WasteTypeEWCCode : "");

                ticket.Append(@"

");

                ticket.Append(new string(' ', 73));
                // Up to 22 characters the description fits on one row; longer text wraps into two
                // 22-character rows.
                if (desc.Length <= 22)
                {
                    ticket.Append(PadField(desc ?? "", 27, 'L'));
                    ticket.Append(@"
");
                    ticket.Append(new string(' ', 14));
                    ticket.Append(PadField(job.AccountContact, 23, 'L'));
                    ticket.Append(new string(' ', 4));
                    ticket.Append(PadField(job.AccountContactTel, 13, 'L'));
                }
                else
                {
                    string[] descStr = SplitLines(desc, 22, 2);
                    ticket.Append(PadField(descStr[0], 22, 'L'));
                    ticket.Append(@"
");
                    ticket.Append(new string(' ', 14));
                    ticket.Append(PadField(job.AccountContact, 23, 'L'));
                    ticket.Append(new string(' ', 4));
                    ticket.Append(PadField(job.AccountContactTel, 13, 'L'));
                    // 14 + 23 + 4 + 13 + 19 = 73, so the second description row sits under the
                    // first one at column 73, on the same row as the contact details.
                    ticket.Append(new string(' ', 19));
                    ticket.Append(PadField(descStr[1], 22, 'L'));
                }
                ticket.Append(@"
");

                ticket.Append(new string(' ', 75));
                // Product wraps like the description. On the short path, the two newlines start
                // the delivery line. On the long path, the second product line takes the blank row
                // before the first delivery line, so the row count stays the same.
                if (job.Product == null || job.Product.Length <= 22)
                {
                    ticket.Append(PadField(job.Product ?? "", 27, 'L'));
                    ticket.Append(@"

");
                }
                else
                {
                    string[] desc2 = SplitLines(job.Product, 22, 2);
                    ticket.Append(PadField(desc2[0], 22, 'L'));
                    ticket.Append(@"
");
                    ticket.Append(new string(' ', 75));
                    ticket.Append(PadField(desc2[1], 22, 'L'));
                    ticket.Append(@"
");
                }
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + delLines[0], 55, 'L'));
                ticket.Append(@"
");

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + delLines[1], 55, 'L'));
                ticket.Append(new string(' ', 5));
                // 2 + 55 + 5 puts the tip site and carrier licence at column 62, beside the second
                // delivery row.
                ticket.Append(PadField(job.TipOutletSiteName + " " +
                                       job.SupplierWasteCarrierLicenceFromVehSch, 35, 'L'));
                ticket.Append(@"


");
                ticket.Append(new string(' ', 14));
                // Contact and telephone are joined with no separator and cut to 30 characters; 30
                // + 18 more spaces put driver and vehicle at column 62.
                ticket.Append(PadField(job.Contact +
                                       job.ContactTel, 30, 'L'));
                ticket.Append(new string(' ', 18));
                ticket.Append(PadField(job.Driver + " " + job.Vehicle, 25, 'L'));
                ticket.Append(@"

");
                ticket.Append(@"


");

                // Every branch, together with the newline after the switch, takes exactly three
                // rows, so the payment lines below stay fixed whatever the note length.
                if (!string.IsNullOrEmpty(job.Notes))
                {
                    string notes = job.Notes.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
                    // Integer division picks the row count: 0–69 characters give case 0, 70–139
                    // case 1, and 140 or more fall into the three-row branch.
                    int countLengthNotes = System.Convert.ToInt32(notes.Length / 70);
                    switch (countLengthNotes)
                    {
                        case 0:
                            ticket.Append(new string(' ', 3));
                            ticket.Append(PadField(notes, 70, 'L'));
                            ticket.Append(@"

");
                            break;

                        // Exactly 70 characters still lands here; the second substring is then
                        // empty and prints as 70 spaces.
                        case 1:
                            ticket.Append(new string(' ', 3));
                            ticket.Append(PadField(notes.Substring(0, 70), 70, 'L'));
                            ticket.Append(@"
");
                            ticket.Append(new string(' ', 3));
                            ticket.Append(PadField(notes.Substring(70, (notes.Length - 70)), 70, 'L'));
                            ticket.Append(@"
");
                            break;

                        case 2:
                        // The second and third substrings run to the end of the notes, but
                        // PadField cuts each to 70; 150 characters print as 0–69, 70–139 and
                        // 140–149, and anything past 210 is dropped.
                        default:
                            ticket.Append(new string(' ', 3));
                            ticket.Append(PadField(notes.Substring(0, 70), 70, 'L'));
                            ticket.Append(@"
");
                            ticket.Append(new string(' ', 3));
                            ticket.Append(PadField(notes.Substring(70, (notes.Length - 70)), 70, 'L'));
                            ticket.Append(@"
");
                            ticket.Append(new string(' ', 3));
                            ticket.Append(PadField(notes.Substring(140, ((notes.Length) - 140)), 70, 'L'));
                            break;
                    }
                }
                else
                {
                    ticket.Append(@"

");
                }



                ticket.Append(@"
");


                ticket.Append(new string(' ', 5));
                // Codes 7 and 3 both print a card line, 2 cash and 4 cheque; any other code prints
                // a blank field.
                switch (job.PaymentType)
                {
                    case 7:
                        ticket.Append(PadField("PAID  BY CARD", 60, 'L'));
                        break;
                    case 3:
                        ticket.Append(PadField("PAID BY CARD", 60, 'L'));
                        break;
                    case 2:
                        ticket.Append(PadField("TO PAY CASH", 60, 'L'));
                        break;
                    case 4:
                        ticket.Append(PadField("TO PAY CHEQUE", 60, 'L'));
                        break;
                    // The shorter 15-space field does not shift later text, because a newline
                    // follows straight away.
                    default:
                        ticket.Append(PadField("", 15, 'L'));
                        break;
                }
                ticket.Append(@"
");
                ticket.Append(new string(' ', 5));
                ticket.Append(PadField(!string.IsNullOrEmpty(job.PaymentAuthenticationCode) ?
                                       "AUTHORISATION CODE : " + job.PaymentAuthenticationCode : "", 60, 'L'));

                ticket.Append(@"
");
                ticket.Append(new string(' ', 87));
                // "f2" gives two decimals, e.g. 3.5 prints as "3.50" at column 87 in an 8-wide
                // field.
                ticket.Append(PadField(string.Format("{0:f2}", job.TipQty), 8, 'L'));
                ticket.Append(@"


");

                // The net amount is total minus VAT, with null amounts read as 0; a total of 120
                // and VAT of 20 print "100.00".
                if (job.CashSale && job.PaymentType != 6)
                {
                    ticket.Append(new string(' ', 87));
                    ticket.Append(PadField(string.Format("{0:f2}", job.PaymentTotalIncExtraChrgs.GetValueOrDefault() - job.PaymentVATIncExtraChrgs.GetValueOrDefault()), 8, 'L'));
                }

                ticket.Append(@"

");

                ticket.Append(new string(' ', 87));
                ticket.Append(PadField(string.Format("{0:f2}", job.TipWeight), 8, 'L'));
                ticket.Append(@"



");
                // Both branches emit four newlines, so the ticket height is the same whether or
                // not VAT and total are printed.
                if (job.CashSale && job.PaymentType != 6)
                {
                    ticket.Append(@"

");

                    ticket.Append(new string(' ', 87));
                    ticket.Append(PadField(string.Format("{0:f2}", job.PaymentVATIncExtraChrgs.GetValueOrDefault()), 8, 'L'));
                    ticket.Append(@"

");

                    ticket.Append(new string(' ', 87));
                    // The total gets a 9-wide field, one character more than the other amounts.
                    ticket.Append(PadField(string.Format("{0:f2}", job.PaymentTotalIncExtraChrgs.GetValueOrDefault()), 9, 'L'));
                }
                else
                {
                    ticket.Append(@"



");
                }
                ticket.Append("</textarea>");
            }

            ticket.Append("</body>");
            ticket.Append("\r\n");
            ticket.Append("</html>");
            ticket.Append("\r\n");
            return ticket.ToString();
        }

        /// <summary>
        /// Returns exactly padding characters of text before encoding: null and empty become
        /// blanks, longer text is cut, and 'L' pads on the right, 'R' on the left and any other
        /// value centres.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding)
            {
                // Encoding runs after cutting and padding, so the width counts the raw characters;
                // an "&" becomes "&amp;" in the markup but still shows as one character, and
                // markup in the data cannot close the textarea.
                return HttpUtility.HtmlEncode(field.Substring(0, padding));
            }
            else if (align == 'L')
            {
                return HttpUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            }
            else if (align == 'R')
            {
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
            else
            {
                // Centring example: "AB" in 7 gives halfDiff 2, so "AB  " is then left-padded by 3
                // to "   AB  ".
                int halfDiff = (padding - field.Length) / 2;

                //Add extra space before and after field
                field += new string(' ', halfDiff);
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        /// <summary>
        /// Word-wraps field into an array of exactly maxLines entries; field must not be null,
        /// unused entries stay null, and text that does not fit is discarded.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int linesAssigned = 0;
            string[] lines = new string[maxLines];

            // Removes the separator left when the first address part was empty.
            if (field.StartsWith(", "))
                field = field.Substring(2);

            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            while ((field.Length > 0) && (linesAssigned < maxLines))
            {
                string line = field.Substring(0, (field.Length > maxLength ? maxLength : field.Length));

                if (field.Length <= maxLength) //no need to track spaces if end of part.
                {
                    lines[linesAssigned] = line;
                    field = "";
                }
                else
                {
                    // Cuts at the last space that fits, or hard-cuts a word with no space; "ACME
                    // LTD, 1 HIGH ST" at width 10 gives "ACME LTD," and then "1 HIGH ST" once the
                    // leading space is trimmed.
                    lines[linesAssigned] = line.Contains(' ') ? line.Substring(0, line.LastIndexOf(' ')) : line;
                    field = field.Substring(lines[linesAssigned].Length).TrimStart();
                }
                linesAssigned++;
            }
            return lines;
        }
    }
}
