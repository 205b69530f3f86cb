/*
 * Builds one printable HTML page holding a fixed-column text ticket for each job in the list. The
 * head carries CSS sized from the settings and a script that prints the page and then closes the
 * window. Each job's ticket goes in its own read-only textarea. Rows are built by appending fixed
 * runs of spaces and fields passed through PadField, which clips or pads each field to an exact
 * width and HTML-encodes it. SplitLines word-wraps the product description and the notes into a
 * fixed number of lines so they fit a column.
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
    public class TXTVehicleScheduleTicketsReport22
    {
        /// <summary>
        /// Returns the whole document as one string. All column positions are counted in
        /// characters, so the printout lines up only with a monospaced font.
        /// </summary>
        public string GetTicketText(List<JobItem> data,CompanyInformation sender, TextTicketSettings settings)
        {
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
            Ticket.Append(String.Format(_style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // Runs on body load: it opens the print dialog, then closes the window after a 1 ms
            // timeout.
            string _jScript = "<script>\r\n" +
                            "    function window_onload(){\r\n" +
                            "        window.print();\r\n" +
                            "        setTimeout(function(){window.close();}, 1);\r\n" +
                            "    }\r\n" +
                            "</script>\r\n";
            Ticket.Append(_jScript);

            Ticket.Append("</head>\r\n");
            Ticket.Append("<body onload=\"window_onload();\">\r\n");



            foreach (JobItem j in data)
            {
                Ticket.Append("<div>\r\n");
                Ticket.Append("<textarea readonly=\"readonly\">");

                #region text ticket

                // Six blank lines push the first printed row down the form.
                Ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n");

                Ticket.Append(new string(' ', 35));
                Ticket.Append(PadField(j.Date, 27, 'L'));
                Ticket.Append(PadField(j.TicketNo + " " + j.Type, 25, 'L'));
                Ticket.Append("\r\n");

                // Keeps only the non-empty address lines, postcode and SIC code, in order, so that
                // gaps close up. Six sources fit the six slots exactly, and unused slots stay
                // null, which PadField prints as blanks.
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
                if (!string.IsNullOrEmpty(j.SicCode))
                {
                    tokenizedAddress[lineCounter] = "Sic Code: " + j.SicCode;
                    lineCounter++;
                }

                // Left block is 15 spaces, a 30-character field and an 11-space gap, so the right
                // column starts at character 56, which is the indent used for rows that have no
                // left field.
                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.AccountName, 30, 'L'));
                Ticket.Append(new string(' ', 11));
                
                string _text = j.ProductDescription;
                // The match is exact and case-sensitive, so only Type "Exchange" appends the
                // delivered product.
                if (j.Type == "Exchange") _text += " - " + j.ExchangeDeliveredProdDesc;
                // The description wraps to two 23-character lines; anything beyond that is
                // dropped.
                string[] toks = SplitLines(_text, 23, 2);
                Ticket.Append(PadField(toks[0], 23, 'L'));
                Ticket.Append("\r\n");


                Ticket.Append(new string(' ', 56));
                Ticket.Append(PadField(toks[1], 23, 'L'));
                Ticket.Append("\r\n");

                // The notes wrap to four lines, but the rows below print only the first three.
                string[] toks2 = SplitLines(j.Notes, 23, 4);



                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.DeliveryAddressName, 30, 'L'));
                Ticket.Append(new string(' ', 11));
                
                Ticket.Append(PadField(toks2[0], 23, 'L'));
                Ticket.Append("\r\n");
                
                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(tokenizedAddress[0], 30, 'L'));
                Ticket.Append(new string(' ', 11));
                Ticket.Append(PadField(toks2[1], 23, 'L'));
                Ticket.Append("\r\n");

               
                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(tokenizedAddress[1], 30, 'L'));
                Ticket.Append(new string(' ', 11));
                Ticket.Append(PadField(toks2[2], 23, 'L'));
                Ticket.Append("\r\n");

                // The third address line has no right-hand column on its row.
                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(tokenizedAddress[2], 30, 'L'));
                Ticket.Append("\r\n");

                
                
                
                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(tokenizedAddress[3], 30, 'L'));
                Ticket.Append(new string(' ', 11));
                Ticket.Append(PadField(j.Time, 20, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(tokenizedAddress[4], 30, 'L'));
                Ticket.Append(new string(' ', 11));
                Ticket.Append(PadField("", 20, 'L'));
                Ticket.Append("\r\n");
                
                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(tokenizedAddress[5], 30, 'L'));
                Ticket.Append(new string(' ', 11));
                Ticket.Append(PadField(j.TippOutlet, 20, 'L'));
                Ticket.Append("\r\n");
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.SiteContact, 30, 'L'));
                Ticket.Append(new string(' ', 2));
                Ticket.Append(PadField(j.WasteTypeDescription, 18, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.SiteTel, 30, 'L'));
                Ticket.Append(new string(' ', 8));
                Ticket.Append(PadField(j.EwcCode, 20, 'L'));
                Ticket.Append("\r\n");


                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField("", 30, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.AccountCode, 30, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.CustomerOrderNo, 30, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.PermitNo, 30, 'L'));
                Ticket.Append("\r\n");

                Ticket.Append(new string(' ', 15));
                Ticket.Append(PadField(j.PermitExpiry, 30, 'L'));
                Ticket.Append("\r\n\r\n\r\n\r\n");


                // Cash jobs print net, VAT and gross down the left, with payment details, driver
                // and vehicle beside them. Other jobs print only the driver and vehicle, at column
                // 56.
                if (j.bIsCashJob)
                {
                    string cashPrefix = "";
                    if (!string.IsNullOrEmpty(j.PaymentMethod))
                    {
                        // Both checks run. Any method containing "Card" gets "Paid by ", and
                        // exactly "Cheque" or "Cash" gets "Collect ".
                        if (j.PaymentMethod.Contains("Card")) cashPrefix = "Paid by ";
                        if (j.PaymentMethod == "Cheque" || j.PaymentMethod == "Cash") cashPrefix = "Collect ";
                    }

                    Ticket.Append(new string(' ', 15));
                    // "{0:C}" uses the current culture's currency format. Only a "£" sign is
                    // stripped, so under a UK culture 12.5 prints as "12.50".
                    Ticket.Append(PadField(string.Format("{0:C}", j.PaymentNet).Replace("£", ""), 10, 'L'));
                    Ticket.Append(new string(' ', 3));
                    Ticket.Append(PadField(cashPrefix + j.PaymentMethod, 20, 'L'));
                    Ticket.Append("\r\n");

                    Ticket.Append(new string(' ', 15));
                    Ticket.Append(PadField(string.Format("{0:C}", j.PaymentVat).Replace("£", ""), 10, 'L'));
                    Ticket.Append(new string(' ', 3));
                    Ticket.Append(PadField(j.PaymentCreditAuthNo, 20, 'L'));
                    Ticket.Append(new string(' ', 9));
                    Ticket.Append(PadField(j.Driver, 20, 'L'));
                    Ticket.Append("\r\n");

                    Ticket.Append(new string(' ', 15));
                    Ticket.Append(PadField(string.Format("{0:C}", j.PaymentGross).Replace("£", ""), 10, 'L'));
                    Ticket.Append(new string(' ', 32));
                    // Vehicle is the ticket's last row and has no trailing line break, so the
                    // textarea closes right after it.
                    Ticket.Append(PadField(j.Vehicle, 15, 'L'));

                }
                else
                {
                    Ticket.Append("\r\n");
                    Ticket.Append(new string(' ', 56));
                    Ticket.Append(PadField(j.Driver, 20, 'L'));
                    Ticket.Append("\r\n");
                    Ticket.Append(new string(' ', 56));
                    Ticket.Append(PadField(j.Vehicle, 20, 'L'));
                }


                #endregion text ticket

                // Each ticket sits in a div whose CSS height matches the textarea height.
                Ticket.Append("</textarea>");
                Ticket.Append("</div>\r\n");

            }

            
            Ticket.Append("</body>");
            Ticket.Append("\r\n");
            Ticket.Append("</html>");
            Ticket.Append("\r\n");
            #endregion

            return Ticket.ToString();
        }
        /// <summary>
        /// Treats null as empty. Clipping and padding work on the raw text and encoding comes
        /// afterwards, so the width counts displayed characters even when "&amp;" becomes
        /// "&amp;amp;". 'L' pads on the right and 'R' on the left. Any other value centres the
        /// text: "AB" at width 7 gets padAmount 2 giving "AB  ", then 3 leading spaces giving "
        /// AB  ".
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {            
            field = string.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding)
                return WebUtility.HtmlEncode(field.Substring(0, padding));
            else if (align == 'L')
                return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
            else if (align == 'R')
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            else
            {
                int padAmount = (padding - field.Length) / 2;
                field = field + new string(' ', padAmount);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }
        /// <summary>
        /// Strips trailing zeros only when the string has a decimal point, then strips a trailing
        /// point. "12.500" becomes "12.5", "12.00" becomes "12", and "100" is left unchanged.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {            
            while (field.Contains('.') && field.EndsWith("0")) field = field.Substring(0, field.Length-1);
            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);
            return field;
        }
        /// <summary>
        /// Always returns exactly maxLines entries. Lines with no text stay null, which PadField
        /// turns into blanks.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int lineCount = 0;
            string[] lines = new string[maxLines];
            if (string.IsNullOrEmpty(field)) return lines;
            // Drops a leading ", ", as left by joining an empty first part.
            if (field.StartsWith(", ")) field = field.Substring(2);
            // Line breaks become spaces so the text wraps as one paragraph.
            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();
            while (field.Length > 0 && lineCount < maxLines)
            {
                string line = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
                // When more text remains than fits, the line is cut at the last space in the
                // chunk, or hard-cut if the chunk has none. The rest is left-trimmed. Example at
                // width 10: "Skip 8 yard builders waste" gives "Skip 8", "yard", "builders",
                // "waste".
                if (field.Length > maxLength)
                {
                    lines[lineCount] = line.Contains(' ') ? line.Substring(0, line.LastIndexOf(' ')) : line;
                    field = field.Substring(lines[lineCount].Length).TrimStart();
                }                    
                else
                {
                    lines[lineCount] = line;
                    field = "";
                }
                // The loop stops once maxLines lines are filled, and any text left over is
                // discarded.
                lineCount++;
            }
            return lines;
        }
    }
}
