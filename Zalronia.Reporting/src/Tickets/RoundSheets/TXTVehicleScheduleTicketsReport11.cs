/*
 * Builds one HTML page that prints a batch of jobs onto a pre-printed form, one readonly textarea
 * per job. GetTicketText writes a head with CSS sized from settings and a script that prints on
 * load. It then lays out each job's text in fixed columns built from literal space counts, so
 * widening one field moves everything after it on that row. PadField fixes each value to an exact
 * width and HTML-encodes it. SplitLines word-wraps the notes into three 30-column rows.
 */
#region usings

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.RollPrinterHelper;

#endregion usings

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Second form layout: a ticket number header, the carrier registration, a grid of waste-type
    /// boxes ticked by EWC code, and totals only for the cash-skip account.
    /// </summary>
    public class TXTVehicleScheduleTicketsReport11
    {
        /// <summary>
        /// Returns the whole page as one string, with one div per job in the order of data. An
        /// empty list gives a page with a head and an empty body. A null list throws at the
        /// foreach.
        /// </summary>
        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings)
        {
            // All markup and ticket text build up in this one builder, and nothing is written out
            // until the final ToString.
            StringBuilder Ticket = new StringBuilder();

            #region Label Generator

            Ticket.Append("<!DOCTYPE html>\r\n");
            Ticket.Append("<html>");
            Ticket.Append("\r\n");
            Ticket.Append("<head>");
            Ticket.Append("\r\n");

            //Label Generator Element...
            string _style = "<style>\r\n" +
                            "    body {{\r\n" +
                            "        margin: 0;\r\n" +
                            "        padding: 0;\r\n" +
                            "        line-height: {0}mm;\r\n" +
                            "    }}\r\n\r\n" +

                            "    textarea {{\r\n" +
                            "        width: {1}mm;\r\n" +
                            "        height: {2}mm;\r\n" +
                            "        line-height: {0}mm;\r\n" +
                            "        background-color: white;\r\n" +
                            "        color: black;\r\n" +
                            "        border: none;\r\n" +
                            "        font-size: {3};\r\n" +
                            "        margin: 0;\r\n" +
                            "        padding: 0;\r\n" +
                            "        overflow: auto;\r\n" +
                            "    }}\r\n\r\n" +

                            "    div {{\r\n" +
                            "        margin: 0;\r\n" +
                            "        padding: 0;\r\n" +
                            "        line-height: {0}mm;\r\n" +
                            "        height: {2}mm;\r\n" +
                            "    }}\r\n" +
                            "</style>";
            // {0} is the line height, {1} the width and {2} the height, each followed by "mm". {3}
            // has no unit after it, so FontSize must carry its own unit. The doubled braces are
            // literal CSS braces, and a single brace added to the template makes String.Format
            // throw FormatException.
            Ticket.Append(String.Format(_style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // The script prints when the page loads, then closes the window after a 1 ms timeout.
            string _jScript = "<script>\r\n" +
                            "    function window_onload(){\r\n" +
                            "        window.print();\r\n" +
                            "        setTimeout(function(){window.close();}, 1);\r\n" +
                            "    }\r\n" +
                            "</script>\r\n";
            Ticket.Append(_jScript);

            Ticket.Append("</head>\r\n");
            // The onload attribute is what runs window_onload, so the print happens only after the
            // whole body has loaded.
            Ticket.Append("<body onload=\"window_onload();\">\r\n");



            // The div and textarea share the same height from settings, so each job takes one
            // fixed-size block.
            foreach (JobItem j in data)
            {
                Ticket.Append("<div>\r\n");
                // A textarea keeps spaces and line breaks as written, which keeps the column
                // layout intact. Its content must be HTML-encoded, and PadField does that for each
                // field.
                Ticket.Append("<textarea readonly=\"readonly\">");

                #region text ticket

                // The ten blank lines move the first row below the form's heading.
                Ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");


                // Nine spaces is the left margin used by most rows below.
                Ticket.Append(new string(' ', 9));
                // The ticket number fills 50 columns, so "WASTE MANAGEMENT" starts at column 59 (9
                // + 50).
                Ticket.Append(PadField(j.TicketNo.ToString(), 50, 'L'));
                Ticket.Append(PadField("WASTE MANAGEMENT", 20, 'L'));
                Ticket.Append("\r\n");

                // 59 spaces put the carrier line at column 59, under the heading on the row above.
                Ticket.Append(new string(' ', 59));
                // The carrier number is printed in upper case after a fixed "NO. EA" prefix.
                Ticket.Append(PadField("NO. EA" + sender.WasteCarrierNo.ToUpper(), 20, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                // The date prints as day-month-year.
                Ticket.Append(PadField(string.Format("{0:dd-MM-yyyy}",j.DateIn), 20, 'L'));
                // The second line break leaves one blank row before the address block.
                Ticket.Append("\r\n\r\n");

                // Only five sources fill this array, so slot 5 is always null and prints as a
                // blank row.
                string[] tokenizedAddress = new string[6];
                int lineCounter = 0;
                if (!string.IsNullOrEmpty(j.DeliveryAddressLine1))
                {
                    tokenizedAddress[lineCounter] = j.DeliveryAddressLine1;
                    lineCounter++;
                }
                if (!string.IsNullOrEmpty(j.DeliveryAddressLine2))
                {
                    tokenizedAddress[lineCounter] = j.DeliveryAddressLine2;
                    lineCounter++;
                }
                if (!string.IsNullOrEmpty(j.DeliveryAddressLine3))
                {
                    tokenizedAddress[lineCounter] = j.DeliveryAddressLine3;
                    lineCounter++;
                }
                if (!string.IsNullOrEmpty(j.DeliveryAddressLine4))
                {
                    tokenizedAddress[lineCounter] = j.DeliveryAddressLine4;
                    lineCounter++;
                }
                if (!string.IsNullOrEmpty(j.DeliveryAddressPostcode))
                {
                    tokenizedAddress[lineCounter] = j.DeliveryAddressPostcode;
                    lineCounter++;
                }

                Ticket.Append(new string(' ', 9));
                // The name takes 50 columns and then 10 spaces follow, so the right-hand column
                // starts at 69 (9 + 50 + 10). That column holds the account code, type, product
                // and skip number on four rows.
                Ticket.Append(PadField(j.DeliveryAddressName, 50, 'L'));
                Ticket.Append(new string(' ', 10));
                Ticket.Append(PadField(j.AccountCode, 10, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(tokenizedAddress[0], 50, 'L'));
                Ticket.Append(new string(' ', 10));
                Ticket.Append(PadField(j.Type, 10, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(tokenizedAddress[1], 50, 'L'));
                Ticket.Append(new string(' ', 10));
                Ticket.Append(PadField(j.Product, 10, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(tokenizedAddress[2], 50, 'L'));
                Ticket.Append(new string(' ', 10));
                Ticket.Append(PadField(j.SkipNo, 10, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(tokenizedAddress[3], 50, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(tokenizedAddress[4], 50, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(tokenizedAddress[5], 50, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(j.SiteTel, 40, 'L'));
                // 9 + 40 + 22 puts the first tick box at column 71, on the same row as the site
                // telephone.
                Ticket.Append(new string(' ', 22));

                // Unticked boxes stay empty strings, so they add no characters to their rows.
                string _skip = "";
                string _clinical = "";
                string bsk = "";
                string _wee = "";
                string _snap = "";
                string _liquids = "";
                string _general = "";

                // Exactly one box gets an "X". Any code not listed, including null, ticks the
                // general box. The code itself is printed beside the general box.
                switch (j.EwcCode)
                {
                    // Matching is exact and case-sensitive on the dotted form. A code written as
                    // "200301" would fall through to the general box.
                    case "20.03.01":
                        _skip = "X";
                        break;
                    case "17.01.07":
                        _clinical = "X";
                        break;
                    case "17.05.04":
                        bsk = "X";
                        break;
                    case "17.04.07":
                        _wee = "X";
                        break;
                    case "17.09.04":
                        _snap = "X";
                        break;
                    case "17.02.01":
                        _liquids = "X";
                        break;
                    default:
                        _general = "X";
                        break;
                }

                // The skip box prints at column 71, right after the telephone field and the 22
                // spaces.
                Ticket.Append(_skip);
                Ticket.Append("\r\n");
                // Boxes standing alone on a row sit at column 61, which is 9 + 30 + 22 on the rows
                // that also carry note text.
                Ticket.Append(new string(' ', 61));
                Ticket.Append(_clinical);
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                // The council takes columns 9 to 28 and 13 spaces follow, so the permit starts at
                // column 42. The 10 spaces after the permit put this row's box at column 62.
                Ticket.Append(PadField(j.Council, 20, 'L'));
                Ticket.Append(new string(' ', 13));
                Ticket.Append(PadField(j.Permit, 10, 'L'));
                Ticket.Append(new string(' ', 10));
                Ticket.Append(bsk);
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                // 9 + 20 + 11 puts the permit expiry at column 40.
                Ticket.Append(PadField(j.PermitNo, 20, 'L'));
                Ticket.Append(new string(' ', 11));
                Ticket.Append(PadField(j.PermitExpiry, 10, 'L'));
                Ticket.Append(new string(' ', 9));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                // 9 + 30 + 22 puts the WEE box at column 61.
                Ticket.Append(PadField(j.CustomerOrderNo, 30, 'L'));
                Ticket.Append(new string(' ', 22));
                Ticket.Append(_wee);
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 61));
                Ticket.Append(_snap);
                Ticket.Append("\r\n");

                // Returns three slots. Notes longer than three 30-column lines lose the rest, and
                // unused slots are null and print blank.
                string[] toks2 = SplitLines(j.Notes, 30, 3);
                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(toks2[0], 30, 'L'));
                Ticket.Append(new string(' ', 22));
                Ticket.Append(_liquids);
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(toks2[1], 30, 'L'));
                Ticket.Append(new string(' ', 22));
                Ticket.Append(_general);
                Ticket.Append(new string(' ', 5));
                // With the general box ticked, the code starts at column 67 (61 + 1 + 5). When
                // another box is ticked, _general is empty and the code starts at column 66.
                Ticket.Append(PadField(j.EwcCode, 10, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                Ticket.Append(PadField(toks2[2], 30, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 9));
                // This is not padded or truncated. A long SIC code runs on in the same row rather
                // than being cut.
                Ticket.Append(WebUtility.HtmlEncode(j.SicCode) + "\r\n");

                // Only the account code "CASHSKIP" gets money totals. The three blank lines take
                // the place of the net, VAT and gross rows, so the driver line stays in place.
                if (j.AccountCode != "CASHSKIP")
                {
                    Ticket.Append("\r\n\r\n\r\n");
                }
                else
                {
                    Ticket.Append(new string(' ', 64));
                    // 'C' centres each amount in 10 columns starting at column 64, after the "£"
                    // is removed from the culture currency text.
                    Ticket.Append(PadField(string.Format("{0:C}", j.PaymentNet).Replace("£", ""), 10, 'C'));
                    Ticket.Append("\r\n");
                    Ticket.Append(new string(' ', 64));

                    
                    // VAT goes on the next row, centred in the same 10-column box as the net
                    // amount.
                    Ticket.Append(PadField(string.Format("{0:C}", j.PaymentVat).Replace("£", ""), 10, 'C'));
                    Ticket.Append("\r\n");
                    Ticket.Append(new string(' ', 64));

                    Ticket.Append(PadField(string.Format("{0:C}", j.PaymentGross).Replace("£", ""), 10, 'C'));
                    Ticket.Append("\r\n");
                    // The payment type spans columns 60 to 74 and covers the 64 to 73 amount box.
                    // No line break follows it, so the two breaks below end this row.
                    Ticket.Append(new string(' ', 60));
                    Ticket.Append(PadField(j.PaymentTypeString, 15, 'C'));

                }

                // Driver name is printed two rows below the payment area in both branches.
                Ticket.Append("\r\n\r\n");
                Ticket.Append(new string(' ', 9));
                // No line break follows the driver, so the textarea text ends on this row.
                Ticket.Append(PadField(j.Driver, 30, 'L'));

                #endregion text ticket

                // The closing tag comes right after the text, so the textarea gets no extra
                // trailing line.
                Ticket.Append("</textarea>");
                Ticket.Append("</div>\r\n");

            }


            // The body and html close once, after all jobs.
            Ticket.Append("</body>");
            Ticket.Append("\r\n");
            Ticket.Append("</html>");
            Ticket.Append("\r\n");
            #endregion

            // The caller gets the finished page as a single string.
            return Ticket.ToString();
        }
        /// <summary>
        /// Truncates or pads to exactly padding characters first, then encodes, so a raw "&amp;"
        /// still takes one visible column. Any align value other than 'L' or 'R' centres the text.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            // Truncation keeps the leftmost characters. For example, "ABCDEFGHIJKL" at width 10
            // gives "ABCDEFGHIJ".
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L')
                return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else
            {
                // The spare space goes right first, and the rest goes left. For example, "AB" at
                // width 5 gets 1 space on the right and 2 on the left, giving "  AB ".
                int padAmount = (padding - field.Length) / 2;
                field = field + new string(' ', padAmount);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }
        /// <summary>
        /// Strips zeros only while a decimal point is present. "4.250" becomes "4.25" and "0.000"
        /// becomes "0", while "100" has no point and stays the same.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {
            while (field.Contains('.') && field.EndsWith("0")) field = field.Substring(0, field.Length - 1);
            // Once the zeros are gone, a bare trailing point such as "7." is removed, giving "7".
            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);
            return field;
        }
        /// <summary>
        /// The returned array always has maxLines slots, whatever the input length.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int lineCount = 0;
            string[] lines = new string[maxLines];
            // Null or empty input returns all slots as null, and PadField prints those as blanks.
            if (string.IsNullOrEmpty(field)) return lines;
            if (field.StartsWith(", ")) field = field.Substring(2);
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            // The loop stops after maxLines lines, and any text still left in field is dropped.
            while (field.Length > 0 && lineCount < maxLines)
            {
                string line = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                if (field.Length > maxLength)
                {
                    // Breaks at the last space in the window. For example, with maxLength 10,
                    // "hello big world" gives "hello big", and after TrimStart the remainder is
                    // "world".
                    lines[lineCount] = line.Contains(' ') ? line.Substring(0, line.LastIndexOf(' ')) : line;
                    field = field.Substring(lines[lineCount].Length).TrimStart();
                }
                else
                {
                    lines[lineCount] = line;
                    field = "";
                }
                lineCount++;
            }
            return lines;
        }
    }
}
