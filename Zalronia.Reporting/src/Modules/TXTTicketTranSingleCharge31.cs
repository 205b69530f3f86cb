/*
 * Builds a printable HTML page that shows each single-charge transaction as a block of
 * fixed-column text. GetTicketText writes the page head, which holds the styles and a script that
 * prints the page on load and then closes the window. It then writes one read-only textarea per
 * transaction, placing every field at a fixed column with runs of spaces and at a fixed row with
 * line breaks. PadField cuts or pads each value to an exact width and HTML-encodes it, and
 * SplitLines wraps long text into a fixed number of bounded lines. Every conditional branch
 * appends the same number of line breaks as its alternative, so later fields stay on their rows
 * whatever the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.RollPrinterHelper;
using static FenbeNia.Transactions.TransactionPrintHelper;
using iTextSharp.text.pdf;

using Document = iTextSharp.text.Document;

namespace Zalronia.Reporting.Modules
{
    /// <summary>
    /// Holds no state; each call builds its output from its arguments alone.
    /// </summary>
    public class TXTTicketTranSingleCharge31
    {

        /// <summary>
        /// Returns the whole HTML document as one string, with one textarea per transaction in list
        /// order. An empty list yields a page with no textareas.
        /// </summary>
        public string GetTicketText(List<TransactionOut> data, CompanyInformation sender, TextTicketSettings settings)
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\r\n<html>");
            sb.Append("\r\n");

            sb.Append("<head>");
            sb.Append("\r\n");


            // The braces are doubled because the block passes through string.Format, which turns
            // each {{ and }} into a single brace. A single brace here would make that call throw a
            // FormatException.
            var formattedStyle = @"<style>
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

            sb.Append(string.Format(formattedStyle, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));


            // The script prints the page as soon as it loads, then schedules the window to close
            // after 1 ms.
            sb.Append(@"<script>
                    function window_onload(){
                        window.print();                       
                        setTimeout(function(){window.close();}, 1);                      
                    }
                </script>
                ");
            sb.Append("</head>");
            sb.Append("\r\n");
            sb.Append("<body onload=\"window_onload();\">\r\n\r\n\r\n\r\n\r\n");
            foreach (TransactionOut t in data)
            {
                sb.Append("<textarea readonly=\"readonly\">");

                // HTML drops a line break that directly follows the textarea start tag. The first
                // \r\n is therefore lost, and the ticket text begins with two lines that each hold
                // a single dot.
                sb.Append("\r\n.\r\n.\r\n");



                //Ticket number
                sb.Append(new string(' ', 77));
                // Right-hand header column: 77 spaces, then the ticket number cut or padded to 15
                // characters. The type and date lines below use the same indent.
                sb.Append(PadField(t.TicketNo, 15));
                sb.Append("\r\n\r\n");

                //Ticket type
                sb.Append(new string(' ', 77));
                sb.Append(PadField("Single Charge", 15));
                sb.Append("\r\n\r\n");

                //Ticket Date
                sb.Append(new string(' ', 77));
                sb.Append(PadField(t.Date, 10));
                sb.Append("\r\n\r\n");

                string customerText = "";
                string accountText = "";
                if (!string.IsNullOrEmpty(t.AccountName))
                {
                    accountText += t.AccountName;
                }

                if (!string.IsNullOrEmpty(t.AccountAddressLine1))
                {
                    accountText += ", " + t.AccountAddressLine1;
                }

                if (!string.IsNullOrEmpty(t.AccountAddressLine2))
                {
                    accountText += ", " + t.AccountAddressLine2;
                }

                if (!string.IsNullOrEmpty(t.AccountAddressLine3))
                {
                    accountText += ", " + t.AccountAddressLine3;
                }

                if (!string.IsNullOrEmpty(t.AccountAddressLine4))
                {
                    accountText += ", " + t.AccountAddressLine4;
                }

                if (!string.IsNullOrEmpty(t.AccountPostcode))
                {
                    accountText += ", " + t.AccountPostcode;

                }


                if (!string.IsNullOrEmpty(t.CustomerAddressName))
                {
                    customerText += t.CustomerAddressName;
                }

                if (!string.IsNullOrEmpty(t.CustomerAddressLine1))
                {
                    customerText += ", " + t.CustomerAddressLine1;
                }

                if (!string.IsNullOrEmpty(t.CustomerAddressLine2))
                {
                    customerText += ", " + t.CustomerAddressLine2;
                }

                if (!string.IsNullOrEmpty(t.CustomerAddressLine3))
                {
                    customerText += ", " + t.CustomerAddressLine3;
                }

                if (!string.IsNullOrEmpty(t.CustomerAddressLine4))
                {
                    customerText += ", " + t.CustomerAddressLine4;
                }

                if (!string.IsNullOrEmpty(t.CustomerPostcode))
                {
                    customerText += ", " + t.CustomerPostcode;

                }


                // Each address is wrapped into at most two lines of 55 characters, and any text
                // beyond that is dropped. An unused slot stays null, which PadField prints as
                // spaces.
                string[] accountLines = SplitLines(accountText, 55, 2);
                string[] customerLines = SplitLines(customerText, 55, 2);

                //Account Group
                sb.Append(new string(' ', 72));
                // Account number starting at column 73, upper-cased, in a 25-character field;
                // AccountNo must not be null.
                sb.Append(PadField(t.AccountNo.ToUpper(), 25));

                sb.Append("\r\n");

                sb.Append(new string(' ', 2));
                // Address line in a 55-character field after a 2-space indent, then a 15-space
                // gap, so the SIC code starts at column 73, below the account number.
                sb.Append(PadField(" " + accountLines[0], 55));
                sb.Append(new string(' ', 15));
                sb.Append(PadField("SIC Code: " + t.SicCode, 25));


                sb.Append("\r\n");
                sb.Append(new string(' ', 2));
                sb.Append(PadField(" " + accountLines[1], 55));
                sb.Append(new string(' ', 15));
                sb.Append(PadField(t.CustOrderNo, 25));
                sb.Append("\r\n\r\n");

                // Contact telephone on its own row, in the same column as the account number.
                sb.Append(new string(' ', 72));
                sb.Append(PadField(t.ContactTel, 25));

                //Description
                var wasteType = t.TicketItem.WasteTypeDesc + (!string.IsNullOrEmpty(t.TicketItem.EwcCode) ? " - " + t.TicketItem.EwcCode : "");

                sb.Append("\r\n\r\n");
                sb.Append(new string(' ', 73));
                // Text of up to 27 characters fits on one line at column 74. Longer text is split
                // into two 27-character lines, and the second goes at the end of the contact row.
                // That row's widths add up as 14 + 23 + 4 + 13 + 19 = 73, the same indent as the
                // first line, so the two lines align.
                if (wasteType.Length <= 27)
                {
                    sb.Append(PadField(wasteType ?? "", 27));

                    sb.Append("\r\n");

                    sb.Append(new string(' ', 14));
                    sb.Append(PadField(t.AccountContactName, 23));
                    sb.Append(new string(' ', 4));
                    sb.Append(PadField(t.AccountContactTel, 13));

                }
                else
                {
                    var descLines = SplitLines(wasteType, 27, 2);
                    sb.Append(PadField(descLines[0], 27));

                    sb.Append("\r\n");
                    sb.Append(new string(' ', 14));
                    sb.Append(PadField(t.AccountContactName, 23));
                    sb.Append(new string(' ', 4));
                    sb.Append(PadField(t.AccountContactTel, 13));
                    sb.Append(new string(' ', 19));
                    sb.Append(PadField(descLines[1], 27));
                }
                sb.Append("\r\n");

                //Product 
                sb.Append(new string(' ', 75));
                // Product description at column 76. Short text takes one line plus a blank line,
                // and long text takes two wrapped lines, so either way the next field starts two
                // rows down.
                if ((t.TicketItem.ProductDesc ?? "").Length <= 27)
                {
                    sb.Append(PadField(t.TicketItem.ProductDesc ?? "", 27));
                    sb.Append("\r\n\r\n");
                }
                else
                {
                    var descLines = SplitLines(t.TicketItem.ProductDesc, 27, 2);
                    sb.Append(PadField(descLines[0], 27));
                    sb.Append("\r\n");

                    sb.Append(new string(' ', 75));
                    sb.Append(PadField(descLines[1], 27));
                    sb.Append("\r\n");

                }


                // Delivery address in the same 55-character layout as the account address. The tip
                // outlet name follows on the second line after a 5-space gap.
                sb.Append(new string(' ', 2));
                sb.Append(PadField(" " + customerLines[0], 55));
                sb.Append("\r\n");
                sb.Append(new string(' ', 2));
                sb.Append(PadField(" " + customerLines[1], 55));



                sb.Append(new string(' ', 5));
                sb.Append(PadField(t.TipOutletName, 35));

                sb.Append("\r\n\r\n\r\n");
                sb.Append(new string(' ', 14));
                // Contact name and telephone are joined in a 30-character field, then driver and
                // vehicle share a 25-character field.
                sb.Append(PadField(t.ContactName + t.ContactTel, 30));
                sb.Append(new string(' ', 18));
                sb.Append(PadField(t.Driver + " " + t.VehicleReg, 25));

                sb.Append("\r\n\r\n\r\n\r\n\r\n");


                //Notes
                if (!string.IsNullOrEmpty(t.TicketItem.Notes))
                {
                    // Integer division gives the number of extra lines: under 70 characters gives
                    // 0, 70 to 139 gives 1, and 140 or more takes the three-line branch. Each
                    // branch, like the empty-notes case, appends exactly two line breaks, so the
                    // rows below stay fixed.
                    int notelineBreak = Convert.ToInt32(t.TicketItem.Notes.Length / 70);

                    switch (notelineBreak)
                    {
                        case 0:
                            sb.Append(new string(' ', 3));
                            sb.Append(PadField(t.TicketItem.Notes, 70));
                            sb.Append("\r\n\r\n");
                            break;

                        // For 100 characters, the first 70 go on one line and the remaining 30 on
                        // the next.
                        case 1:
                            sb.Append(new string(' ', 3));
                            sb.Append(PadField(t.TicketItem.Notes.Substring(0, 70), 70));
                            sb.Append("\r\n");
                            sb.Append(new string(' ', 3));
                            sb.Append(PadField(t.TicketItem.Notes.Substring(70, (t.TicketItem.Notes.Length - 70)), 70));
                            sb.Append("\r\n");
                            break;

                        // For 150 characters, the lines are characters 0–69, then the text from 70
                        // on cut by PadField to characters 70–139, then the remaining 10. Anything
                        // past character 209 is dropped.
                        case 2:
                        default:

                            sb.Append(new string(' ', 3));
                            sb.Append(PadField(t.TicketItem.Notes.Substring(0, 70), 70));
                            sb.Append("\r\n");
                            sb.Append(new string(' ', 3));
                            sb.Append(PadField(t.TicketItem.Notes.Substring(70, (t.TicketItem.Notes.Length - 70)), 70));
                            sb.Append("\r\n");
                            sb.Append(new string(' ', 3));
                            sb.Append(PadField(t.TicketItem.Notes.Substring(140, (t.TicketItem.Notes.Length - 140)), 70));
                            break;
                    }
                }
                else
                {
                    sb.Append("\r\n\r\n");
                }

                sb.Append("\r\n");
                // Rows of spaces only, moving the quantity down to its row.
                sb.Append(new string(' ', 5));
                sb.Append(PadField("", 15));
                sb.Append("\r\n");
                sb.Append(new string(' ', 5));
                //QTY Ordered
                sb.Append("\r\n");
                // Quantity starting at column 88, formatted with f2 in an 8-character field.
                sb.Append(new string(' ', 87));
                sb.Append(PadField($"{(t.TicketItem.Quantity):f2}", 8));

                sb.Append("\r\n\r\n\r\n");

                //Cash Sale
                if (t.CashSale == true)
                {
                    sb.Append(new string(' ', 87));
                    sb.Append(PadField($"{t.TicketItems.Sum(a => a.Net):F2}", 8));

                }
                //empty
                sb.Append("\r\n\r\n");
                //Gross Weight
                sb.Append(new string(' ', 87));
                sb.Append(PadField($"{(Convert.ToString(t.TicketItem.GrossWeight)):f2}", 8));

                sb.Append("\r\n\r\n\r\n\r\n");

                //Cash Sale
                if (t.CashSale == true)
                {

                    sb.Append("\r\n\r\n");
                    sb.Append(new string(' ', 87));
                    sb.Append(PadField($"{t.TicketItems.Sum(a => a.Vat):F2}", 8));
                    sb.Append("\r\n\r\n");
                    sb.Append(new string(' ', 87));
                    sb.Append(PadField($"{t.TicketItems.Sum(a => a.Gross):F2}", 9));

                }
                else
                {
                    sb.Append("\r\n\r\n\r\n\r\n");
                }

                // Closes this transaction's textarea; the next one starts directly after it.
                sb.Append("</textarea>");
            }
            sb.Append("</body>");
            sb.Append("\r\n");
            sb.Append("</html>");
            sb.Append("\r\n");
            return sb.ToString();
        }
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Both handlers are empty, so a writer given this helper draws nothing at page start
            /// or end.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }

        /// <summary>
        /// Returns exactly padding characters of visible text before encoding. Null becomes empty,
        /// longer values are cut, and shorter ones get spaces at the end or, with padFront, at the
        /// front. For example, ("AB", 5) gives "AB   " and ("ABCDEFG", 5) gives "ABCDE".
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = String.IsNullOrEmpty(field) ? "" : field;

            // Encoding runs after cutting and padding, so an ampersand counted as one character
            // becomes &amp; in the markup yet still shows as one character. In the same way, <, >
            // and & in values appear as text inside the textarea instead of being read as markup.
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            if (padFront)
                return WebUtility.HtmlEncode((new string(' ', padding - field.Length)) + field);
            return WebUtility.HtmlEncode(field + (new string(' ', padding - field.Length)));

        }

        /// <summary>
        /// Returns an array of maxLines entries. Lines that are not needed stay null, and text that
        /// does not fit in maxLines lines is dropped. The field must not be null; each caller here
        /// passes a non-null string.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)

        {
            int currentLine = 0;
            string[] returnFields = new string[maxLines];
            // Removes the separator left when the name was empty, then turns newlines into spaces
            // so the text wraps as one run.
            if (field.StartsWith(", "))
                field = field.Substring(2);
            field = field.Replace('\n', ' ').Trim();
            while (field.Length > 0 && currentLine < maxLines)
            {

                // Takes at most maxLength characters. When more text remains, the line is cut at
                // the last space in that chunk, or hard at maxLength if there is no space, and
                // leading spaces are trimmed from the remainder. For example, "Old Barn, 1 Hill
                // Rd" with maxLength 10 gives "Old Barn," and "1 Hill Rd".
                string push = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    returnFields[currentLine] = push;
                    field = "";
                }
                else
                {
                    returnFields[currentLine] = push.Contains(' ') ? push.Substring(0, push.LastIndexOf(' ')) : push;
                    field = field.Substring(returnFields[currentLine].Length).TrimStart();
                }

                currentLine++;
            }

            return returnFields;

        }

    }
}
