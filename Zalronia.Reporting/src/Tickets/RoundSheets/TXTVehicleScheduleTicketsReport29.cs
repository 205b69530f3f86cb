/*
 * Builds one HTML page that prints vehicle-schedule tickets as fixed-width text, with one
 * read-only textarea per job. GetTicketText writes a head holding fixed CSS sizes and a script
 * that prints when the page loads and then closes the window. It then appends each job's rows in
 * order, placing values at set column offsets with runs of spaces. Every cell passes through
 * PadField, which blanks nulls, cuts or pads to the cell width and HTML-encodes the result.
 */
namespace Zalronia.Reporting.Tickets.RoundSheets
{
    using static FenbeNia.OperationsHelper;
    using static FenbeNia.RollPrinterHelper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using FenbeNia;

    public class TXTVehicleScheduleTicketsReport29
    {
        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings)
        {
            var ticket = new StringBuilder();

            // The output is an HTML document, but each ticket is plain text inside a textarea, so
            // the layout depends on spaces and line breaks rather than on HTML elements.
            ticket.Append("<!DOCTYPE html>" +
                          "\r\n" +
                          "<html>");
            ticket.Append("\r\n");
            ticket.Append("<head>");
            ticket.Append("\r\n");

            // The braces in the CSS are doubled because string.Format turns {{ and }} into single
            // braces. The textarea and div heights are fixed here at 202mm.
            ticket.Append(string.Format(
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
                        </style>",
                        settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // On load the browser opens the print dialog, then schedules the window to close 1
            // millisecond later.
            ticket.Append(@"<script>
                    function window_onload(){
                        window.print();
                        setTimeout(function(){window.close();}, 1);
                    }
                </script>
                ");
            ticket.Append("</head>" +
                          "\r\n");
            // The onload attribute ties the body to the print script above, so printing starts
            // once the page and all ticket textareas have loaded.
            ticket.Append("<body onload=\"window_onload();\">" + "\r\n");

            // Each job becomes one textarea. Its text rows appear in the order they are appended,
            // and the numbered comments mark those rows.
            foreach (JobItem job in data)
            {
                ticket.Append("<textarea readonly=\"readonly\">");

                // HTML parsing drops a line break that comes directly after the textarea start
                // tag, so these eight breaks leave seven blank rows above row 1.
                ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                
                // 1
                ticket.Append(new string(' ', 3));
                ticket.Append("SKIP TICKET" + "\r\n");

                // 2
                ticket.Append(new string(' ', 45));
                // On row 2 the date starts at column 45 in a 10-character cell, and the ticket
                // number starts at column 66 (45 + 10 + 11) in a 15-character cell.
                ticket.Append(PadField(job.Date, 10));
                ticket.Append(new string(' ', 11));
                ticket.Append(PadField(job.TicketNo, 15));
                ticket.Append("\r\n");

                // Non-empty delivery address parts are packed upward with no gaps; for example, if
                // Line2 is empty, Line3 lands in lines[2]. Slots left unfilled stay null. Six
                // fields feed seven slots, so lines[6] is always null.
                string[] lines = new string[7];
                int y = 0;
                if (!string.IsNullOrEmpty(job.DeliveryAddressName))
                {
                    lines[y] = job.DeliveryAddressName;
                    y++;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine1))
                {
                    lines[y] = job.DeliveryAddressLine1;
                    y++;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine2))
                {
                    lines[y] = job.DeliveryAddressLine2;
                    y++;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine3))
                {
                    lines[y] = job.DeliveryAddressLine3;
                    y++;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine4))
                {
                    lines[y] = job.DeliveryAddressLine4;
                    y++;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressPostcode))
                {
                    lines[y] = job.DeliveryAddressPostcode;
                    y++;
                }

                // 3
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 2));
                // " " + null yields " ", so an empty slot prints as a blank 39-character cell. The
                // leading space indents every address row by one character inside its cell.
                ticket.Append(PadField(" " + lines[0], 39));
                ticket.Append("\r\n");

                // 4
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[1], 39));
                ticket.Append(new string(' ', 4));
                // Time sits at column 45 (2 + 39 + 4) and vehicle at column 66 (45 + 8 + 13),
                // matching the date and ticket-number columns on row 2.
                ticket.Append(PadField(job.Time, 8));
                ticket.Append(new string(' ', 13));
                ticket.Append(PadField(job.Vehicle, 10));
                ticket.Append("\r\n");

                // 5
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[2], 39));
                ticket.Append("\r\n");

                // 6
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[3], 39));
                ticket.Append(new string(' ', 4));
                // Product and unit of sale share one 16-character cell, and text past 16
                // characters is cut. The customer order number follows at column 65.
                ticket.Append(PadField(job.Product + " " + job.UnitOfSale, 16));
                ticket.Append(new string(' ', 4));
                ticket.Append(PadField(job.CustomerOrderNo, 16));
                ticket.Append("\r\n");

                // 7
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[4], 39));
                ticket.Append("\r\n");

                // 8
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[5], 39));
                ticket.Append(new string(' ', 4));
                ticket.Append("\r\n");

                // 9
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + lines[6], 39));
                ticket.Append(new string(' ', 4));

                // Only these two account codes, compared exactly and case-sensitively, print the
                // NETT, VAT and TOTAL rows and the area. Both branches emit three line breaks, so
                // row 11 lands on the same line either way.
                if (job.AccountCode == "CASHBRIS" || job.AccountCode == "CASHBRIT")
                {
                    // {0:f2} writes two decimals in the current culture, so 1234.5 becomes
                    // "1234.50". With the 7-character label that makes 14 characters in a
                    // 16-character cell; longer amounts are cut on the right.
                    ticket.Append(PadField("NETT   " + string.Format("{0:f2}", job.PaymentNet), 16));
                    ticket.Append("\r\n");

                    // 10
                    ticket.Append(new string(' ', 4));
                    // Area sits at column 4. VAT starts at column 45 (4 + 10 + 31), the same
                    // column as NETT above and TOTAL below.
                    ticket.Append(PadField(job.Area, 10));
                    ticket.Append(new string(' ', 31));
                    ticket.Append(PadField("VAT    " + string.Format("{0:f2}", job.PaymentVat), 16));
                    ticket.Append("\r\n");

                    ticket.Append(new string(' ', 45));
                    ticket.Append(PadField("TOTAL  " + string.Format("{0:f2}", job.PaymentGross), 16));
                    ticket.Append("\r\n");
                }
                else
                {
                    ticket.Append("\r\n\r\n\r\n");
                }

                // 11
                ticket.Append(new string(' ', 2));
                // Supplier code and haulier reference are joined with no separator. The carrier
                // licence starts at column 61 (2 + 39 + 20).
                ticket.Append(PadField(job.SupplierCode + job.HaulierRef, 39));
                ticket.Append(new string(' ', 20));
                ticket.Append(PadField(job.SupplierWasteCarrierLicence, 16));
                ticket.Append("\r\n");
                
                // 12
                // 13
                // 14
                // 15
                // 16
                // 17
                // 18
                ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n");

                // 19
                ticket.Append(new string(' ', 45));
                // The 11-character label leaves 5 characters for the SIC code in this 16-character
                // cell, and anything longer is cut.
                ticket.Append(PadField("SIC Codes: " + job.SicCode, 16));
                ticket.Append("\r\n");

                // 20
                ticket.Append(new string(' ', 45));
                // Spaces are removed from the EWC code so that it fits in the 32-character cell.
                // For example, "17 09 04" becomes "170904". A null EwcCode is treated as empty.
                ticket.Append(PadField(job.ProductDescription + " (EWC " + (job.EwcCode ?? "").Replace(" ", "") +")", 32));
                ticket.Append("\r\n");
                
                // 21
                // 22
                ticket.Append("\r\n\r\n");

                // 23
                ticket.Append(new string(' ', 2));
                // The header cells start at the same columns as the product row on row 25 (2, 14,
                // 39 and 56), so each heading sits over its value.
                ticket.Append(PadField("CODE", 10));
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField("DESCRIPTION", 23));
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField("TOTAL", 15));
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField("TYPE", 8));
                ticket.Append("\r\n");

                // 24
                ticket.Append(new string(' ', 2));
                // A rule of 75 dashes runs under the headings, indented by two characters like
                // them.
                ticket.Append(new string('-', 75));
                ticket.Append("\r\n");

                // 25
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(job.Product, 10));
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(job.ProductDescription, 23));
                ticket.Append(new string(' ', 2));
                // The TOTAL column shows the gross payment with two decimals.
                ticket.Append(PadField(string.Format("{0:f2}", job.PaymentGross), 15));
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(job.UnitOfSale, 10));
                ticket.Append("\r\n");

                // 26
                ticket.Append("\r\n\r\n\r\n");
                ticket.Append(new string(' ', 2));
                // Notes print on one row and are cut at 80 characters. Line breaks in the notes
                // become spaces, so they do not break the textarea layout below.
                ticket.Append(PadField(job.Notes?.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " "), 80));
                ticket.Append("\r\n");

                // 27
                // 28
                ticket.Append("\r\n");

                // 29
                ticket.Append(PadField("We confirm that we are aware of the waste hierarchy and have fulfilled our duty", 81));
                ticket.Append("\r\n");

                // 30
                ticket.Append(PadField("to apply it as required under the waste (England and Wales) Regulations 2011", 82));
                ticket.Append("\r\n");

                // 31
                ticket.Append("\r\n\r\n");

                // 32
                ticket.Append(new string(' ', 6));
                // The driver prints at column 6 in a 10-character cell.
                ticket.Append(PadField(job.Driver, 10));
                ticket.Append("\r\n");

                // 33
                // 34
                // 35
                // 36
                // 37
                // 38
                // 39
                // 40
                // 41
                ticket.Append("\r\n\r\n");
                
                // Closing the textarea ends this job's ticket, and the next job starts a new one.
                ticket.Append("</textarea>");
            }

            ticket.Append("</body>");
            ticket.Append("\r\n");
            ticket.Append("</html>");
            ticket.Append("\r\n");
            
            return ticket.ToString();
        }

        /// <summary>
        /// Null or empty input becomes "". Text at least padding long keeps only its first padding
        /// characters; shorter text is space-padded on the right, or on the left when padFront is
        /// true. Encoding comes last, after the width is fixed. Inside a textarea the browser
        /// decodes entities, so "A&amp;B" padded to 5 is written as "A&amp;amp;B  " yet still shows
        /// as 5 characters.
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding) return WebUtility.HtmlEncode(field.Substring(0, padding));

            if (padFront) return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
        }

        /// <summary>
        /// Trailing zeros are removed only while the text contains a dot, and then a dangling dot
        /// is removed too. So "12.500" becomes "12.5", "3.000" becomes "3", and "100" stays as it
        /// is. field must not be null.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0"))
            {
                field = field.Substring(0, field.Length - 1);
            }
            if (field.EndsWith(".")) field = field.Substring(0, field.Length - 1);
            return field;
        }

        /// <summary>
        /// Wraps text into at most maxLines rows of up to maxLength characters, breaking at the
        /// last space inside each chunk, or mid-word when a chunk has no space. A leading ", " is
        /// removed and newlines become spaces before trimming. Text past the last row is dropped,
        /// and unfilled rows stay null. For example, "aaaa bbbb cccc dddd" with maxLength 10 gives
        /// "aaaa bbbb" and "cccc dddd". field must not be null.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int currentLine = 0;
            var lines = new string[maxLines];

            if (field.StartsWith(", ")) field = field.Substring(2);

            field = field.Replace("\n", " ").Trim();

            while (field.Length > 0 && currentLine < maxLines)
            {
                string newLine = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length <= maxLength)
                {
                    lines[currentLine] = newLine;
                    field = "";
                }
                else
                {
                    lines[currentLine] = newLine.Contains(' ') ? newLine.Substring(0, newLine.LastIndexOf(' ')) : newLine;
                    // The row stops just before the break space. TrimStart removes that space, and
                    // any others, from the start of the next row.
                    field = field.Substring(lines[currentLine].Length).TrimStart();
                }

                currentLine++;
            }

            return lines;
        }
    }
}
