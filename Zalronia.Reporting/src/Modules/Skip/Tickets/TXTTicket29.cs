/*
 * Builds a printable HTML page of skip tickets, one fixed-layout text block per job, for a browser
 * to print and then close. GetTicketText writes the page head with fixed CSS and an onload script.
 * It then appends a readonly textarea for each SkipJobDetails, laid out purely by counted spaces
 * and CRLF line breaks. Every data field passes through PadField, which fits it to an exact column
 * width and HTML-encodes it. Columns line up only while those widths and the spacing runs between
 * them stay in sync. TrimTrailingDecimalZeros and SplitLines are private helpers for number text
 * and word-wrapped lines.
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
    /// Single-page text ticket. Unlike TXTSkipTicket31, its CSS values are fixed, and the settings
    /// passed to Format are ignored because the template has no placeholders.
    /// </summary>
    public class TXTTicket29
    {
        /// <summary>
        /// Returns the whole document as one string, and an empty data list yields a page with its
        /// head and an empty body. Each job's block repeats the same layout, so every row sits at a
        /// fixed offset from the top of its own textarea.
        /// </summary>
        public string GetTicketText(List<SkipJobDetails> data, TextTicketSettings settings)
        {
            StringBuilder ticket = new StringBuilder();
            ticket.Append("<!DOCTYPE html>\r\n<html>");
            ticket.Append("\r\n");
            ticket.Append("<head>");
            ticket.Append("\r\n");
            string styles = @"<style>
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

            // The braces in styles are doubled because string.Format turns "{{" into "{".
            // Appending styles without Format would emit literal double braces and break the CSS.
            ticket.Append(string.Format(styles, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // print() opens the print dialog, and the timer then closes the window after 1 ms.
            ticket.Append(@"<script>
                    function window_onload(){
                        window.print();                       
                        setTimeout(function(){window.close();}, 1);                      
                    }
                </script>
                ");

            ticket.Append("</head>\r\n");
            ticket.Append("<body onload=\"window_onload();\">\r\n");

            foreach (var job in data)
            {
                // The HTML parser drops one newline that directly follows the textarea start tag.
                // Of the eight CRLFs that follow, only seven show as blank lines before the title.
                ticket.Append("<textarea readonly=\"readonly\">");

                // Title Row [Index 6 to 10]
                ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");

                ticket.Append(new string(' ', 3));
                ticket.Append("SKIP TICKET\r\n");
                
                // Ticket Date
                ticket.Append(new string(' ', 45));
                // PadField's third argument is padFront. false means left-aligned, with padding
                // after the text.
                ticket.Append(PadField(job.Date, 10, false));

                // Ticket No
                ticket.Append(new string(' ', 11));
                // The ticket number begins at column 45+10+11 = 66 of the date row.
                ticket.Append(PadField(job.TicketNo, 15, false));
                ticket.Append("\r\n");
                

                // Deliver Address Row [Index 12 to 17]
                string[] lines = new string[7];
                // count is the next free slot in lines, and each non-empty address part goes into
                // it and advances it, so the parts pack upward. Example: Line1 "1 High St", Line2
                // empty, Line3 "Town", Line4 empty and postcode "AB1 2CD" give lines[0..2] = "1
                // High St", "Town", "AB1 2CD". Slots left unfilled stay null.
                int count = 0;
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine1))
                {
                    lines[count] = job.DeliveryAddressLine1;
                    count++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine2))
                {
                    lines[count] = job.DeliveryAddressLine2;
                    count++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine3))
                {
                    lines[count] = job.DeliveryAddressLine3;
                    count++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressLine4))
                {
                    lines[count] = job.DeliveryAddressLine4;
                    count++;
                }
                if (!string.IsNullOrEmpty(job.DeliveryAddressPostcode))
                {
                    lines[count] = job.DeliveryAddressPostcode;
                    count++;
                }

                ticket.Append(new string(' ', 2));
                // The leading " " plus the 2-space run puts address text at column 3. A null slot
                // becomes a single space padded to 39, so missing parts print as blank rows while
                // the fields to their right keep their place.
                ticket.Append(PadField(" " + lines[0], 39, false));
                
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[1], 39, false));

                // Time
                ticket.Append(new string(' ', 4));
                // Time and vehicle share the second address row. Width sums must stay at
                // 2+39+4+8+13 = 66 to keep vehicle under its box.
                ticket.Append(PadField(job.Time, 8, false));

                // Vehicle
                ticket.Append(new string(' ', 13));
                ticket.Append(PadField(job.Vehicle, 10, false));

                ticket.Append("\r\n");
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[2], 39, false));
                ticket.Append("\r\n");

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[3], 39, false));

                ticket.Append(new string(' ', 4));
                // Product and unit share one 16-column field, so anything past 16 characters,
                // counting the joining space, is cut.
                ticket.Append(PadField(job.Product + " " + job.UnitOfSale, 16, false));

                ticket.Append(new string(' ', 4));
                ticket.Append(PadField(job.CustomerOrderNo, 16, false));
                ticket.Append("\r\n");

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[4], 39, false));
                ticket.Append("\r\n");

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[5], 39, false));

                ticket.Append(new string(' ', 4));
                // Labels include their own spacing, so "NETT   100.00" is 13 of the 16 columns. A
                // value past 9 characters is truncated.
                ticket.Append(PadField("NETT   " + string.Format("{0:f2}", job.PaymentAmount), 16, false));

                ticket.Append(new string(' ', 4));
                // Area starts after 2+39+4+16+4 = 65 columns on the NETT row.
                ticket.Append(PadField(job.Area, 10, false));

                ticket.Append("\r\n");
                ticket.Append(new string(' ', 45));
                // The 45-space run puts VAT at column 45, the same column NETT reaches through
                // 2+39+4, so the three amounts line up.
                ticket.Append(PadField("VAT    " + string.Format("{0:f2}", job.PaymentVAT), 16, false));


                ticket.Append("\r\n");
                ticket.Append(new string(' ', 45));
                ticket.Append(PadField("TOTAL  " + string.Format("{0:f2}", job.PaymentTotal), 16, false));

                ticket.Append("\r\n");
                ticket.Append(new string(' ', 2));
                // Supplier code and name are joined directly, with no separator.
                ticket.Append(PadField(job.SupplierCode + job.SupplierName, 39, false));

                // The licence starts at column 2+39+20 = 61.
                ticket.Append(new string(' ', 20));
                ticket.Append(PadField(job.WasteCarrierLicense, 16, false));

                // SIC Code and EWC Code [Index 24 and 25]
                ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                ticket.Append(new string(' ', 45));
                // "SIC Codes: " already takes 11 of the 16 columns, so only the first 5 characters
                // of SICCode print.
                ticket.Append(PadField("SIC Codes: " + job.SICCode, 16, false));
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 45));
                // A null WasteTypeEWCCode prints as empty. Spaces are stripped from the code so it
                // fits in the 34 columns.
                ticket.Append(PadField(job.Product + " (EWC " + (job.WasteTypeEWCCode ?? "").Replace(" ", "") + ")", 34, false));


                // Column Titles [Index 27 and 28]
                ticket.Append("\r\n\r\n\r\n");
                ticket.Append(new string(' ', 2));
                // The header and product rows share widths 10, 23 and 15 with 2-space gaps. Each
                // value therefore starts under its title at column 2, 14 or 39.
                ticket.Append(PadField("CODE", 10, false));

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField("DESCRIPTION", 23, false));

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField("TOTAL", 15, false));

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField("TYPE", 8, false));

                ticket.Append("\r\n");
                ticket.Append(new string(' ', 2));
                // The 75-dash rule runs from column 2 to 77, past the 64 columns the headings take
                // (2+10+2+23+2+15+2+8).
                ticket.Append(new string('-', 75));

                // Product Data
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(job.ProductCode, 10, false));

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(job.Product, 23, false));

                ticket.Append(new string(' ', 2));
                // f2 formats with the current thread culture, so the decimal separator follows
                // that culture. PaymentTotal appears here and also in the TOTAL summary row above.
                ticket.Append(PadField(string.Format("{0:f2}", job.PaymentTotal), 15, false));

                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(job.UnitOfSale, 10, false));
                ticket.Append("\r\n\r\n\r\n\r\n");

                // Note
                ticket.Append(new string(' ', 2));
                // Notes print on one 80-character line, and longer text is cut. Newlines inside
                // Notes are not replaced here, so they break the layout.
                ticket.Append(PadField(job.Notes, 80, false));

                // Declaration
                ticket.Append("\r\n\r\n");
                // The widths of 81 and 82 are longer than the texts, so the declaration is padded
                // and never truncated.
                ticket.Append(PadField("We confirm that we are aware of the waste hierarchy and have fulfilled our duty", 81, false));
                ticket.Append("\r\n");
                ticket.Append(PadField("to apply it as required under the waste (England and Wales) Regulations 2011", 82, false));

                ticket.Append("\r\n\r\n\r\n");

                // Driver
                ticket.Append(new string(' ', 6));
                // The driver name is limited to 10 columns starting at column 6.
                ticket.Append(PadField(job.Driver, 10, false));

                ticket.Append("\r\n\r\n\r\n");
                // The trailing blank lines are inside the textarea, so they pad the bottom of each
                // block before the next job's textarea begins.
                ticket.Append("</textarea>");

            }
            ticket.Append("</body>");
            ticket.Append("\r\n");
            ticket.Append("</html>");
            ticket.Append("\r\n");
            
            return ticket.ToString();
        }

        /// <summary>
        /// The raw text is measured and cut before encoding, so a value's column count is its
        /// character count even when encoding lengthens the markup. Example with padding 5:
        /// "A&amp;B" becomes "A&amp;B  " and then "A&amp;amp;B  ", which the textarea shows as five
        /// columns. A field exactly padding long is returned whole, and null or empty gives padding
        /// spaces.
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding)
            {
                return HttpUtility.HtmlEncode(field.Substring(0, padding));
            }
            else if (padFront)
            {
                return HttpUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
            else
            {
                return HttpUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            }
        }

        /// <summary>
        /// Strips trailing zeros and then the dot. For example, "12.50" becomes "12.5" and "3.00"
        /// becomes "3". A string without a dot is left as is, so "100" stays "100".
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            // The Contains('.') test keeps integer strings such as "100" from losing zeros, and
            // the loop stops at the first non-zero character. "0.00" goes to "0." and ends as "0".
            // A comma separator, as in "12,50", is left as is, and a null field throws here.
            while (field.Contains('.') && field.EndsWith("0"))
            {
                field = field.Substring(0, field.Length - 1);
            }

            if (field.EndsWith("."))
            {
                field = field.Substring(0, field.Length - 1);
            }

            return field;
        }

        /// <summary>
        /// Same greedy wrap as in TXTSkipTicket31: the last space inside the window is the break,
        /// overflow is dropped, and unused slots are null.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int linesAssigned = 0;
            string[] lines = new string[maxLines];

            // A leading comma-and-space is removed before wrapping. A null field throws on
            // StartsWith.
            if (field.StartsWith(", "))
                field = field.Substring(2);

            // Line breaks become spaces and the ends are trimmed, so the text never starts with a
            // space. That keeps LastIndexOf(' ') above zero below, so no empty line is assigned.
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
                    // Only spaces inside the window count. With maxLength 5, "ab cd ef" gives "ab"
                    // then "cd ef". "abcde fg" has no space in "abcde", so it is cut there and
                    // "fg" goes to the next line.
                    lines[linesAssigned] = line.Contains(' ') ? line.Substring(0, line.LastIndexOf(' ')) : line;
                    // Cutting by the assigned line's length and trimming the start discards the
                    // break space, so the next line starts at a word.
                    field = field.Substring(lines[linesAssigned].Length).TrimStart();
                }
                linesAssigned++;
            }
            return lines;
        }
    }
}
