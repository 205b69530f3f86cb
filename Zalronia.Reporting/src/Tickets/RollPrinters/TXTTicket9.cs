/*
 * Builds one HTML page that shows each weighbridge ticket as fixed-width text in a read-only
 * textarea and prints itself when it loads. GetTicketText writes a head with a style formatted
 * from the settings and a script that prints and then closes the window, optionally through an
 * embedded object driven by VBScript. Each ticket's lines are assembled column by column with
 * PadField, which cuts or pads every field to an exact width so the columns line up. SplitLines
 * breaks the notes into a fixed number of lines. Each ticket's plain text is HTML-encoded as one
 * block before its textarea is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class TXTTicket9
    {
        /// <summary>
        /// Get a text ticket, wrapped in HTML, for printing on a roll printer.
        /// </summary>
        /// <param name="data">Weighbridge ticket data</param>
        /// <param name="settings">Ticket settings (line height, text area width, font size, print mode)</param>
        /// <returns>HTML to display ticket</returns>
        public string GetTicketText(List<PdfTicket> data, TextTicketSettings settings)
        {
            StringBuilder ticket = new StringBuilder();
            ticket.Append("<html>");
            ticket.Append("\r\n");
            ticket.Append("<head>");
            ticket.Append("\r\n");

            #region HTMLStyle
            // Braces are doubled so that String.Format leaves them literal. {0} is the line height
            // in mm, {1} the textarea width in mm, and {3} the font size, inserted as given.
            var style = "<style>\r\n    body {{\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: {0}mm;\r\n    }}\r\n\r\n    textarea {{\r\n        width: {1}mm;\r\n        height: 260mm;\r\n        line-height: {0}mm;\r\n        background-color: white;\r\n        color: black;\r\n        border: none;\r\n        font-size: {3};\r\n        margin: 0;\r\n        padding: 0;\r\n        overflow: auto;\r\n    }}\r\n\r\n    div {{\r\n        margin: 0;\r\n        padding: 0;\r\n        line-height: {0}mm;\r\n        height: 260mm;\r\n    }}\r\n</style>";
            #endregion
            ticket.Append(String.Format(style, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));


            // Picks the print call run by window_onload: the VBScript Print sub in VBScript mode,
            // otherwise the browser's window.print.
            string windowPrint = settings.UseVbScriptPrint ? "Print();" : "window.print();";

            #region HTMLScript
            // After printing, the window closes on a 1 ms timer.
            string script = "<script>\r\n    function window_onload(){{\r\n        {0}\r\n        setTimeout(function(){{window.close();}}, 1);\r\n    }}\r\n</script>\r\n";
            #endregion
            ticket.Append(String.Format(script, windowPrint));

            if (settings.UseVbScriptPrint)
            {
                // Print runs ExecWB on the element with id WB, passing the print command and the
                // no-prompt option defined inside the script.
                ticket.Append("<script language=\"VBScript\">\r\n    sub Print()\r\n        OLECMDID_PRINT = 6\r\n        OLECMDEXECOPT_DONTPROMPTUSER = 2\r\n        OLECMDEXECOPT_PROMPTUSER = 1\r\n        call WB.ExecWB(OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER,1)\r\n    End Sub\r\n</script>");
            }

            ticket.Append("</head>\r\n");
            ticket.Append("<body onload=\"window_onload();\">\r\n");

            // The WB object is written only in VBScript mode, the only mode whose script calls it.
            if (settings.UseVbScriptPrint)
                ticket.Append("<object id=\"WB\" width=\"0\" height=\"0\" classid=\"CLSID:8856F961-340A-11D0-A96B-00C04FD705A2\"> </object>");

            // Each ticket becomes its own textarea; an empty list gives a page with no tickets.
            foreach (PdfTicket ticketData in data)
            {
                ticket.Append("<textarea readonly=\"readonly\">");
                // Marks where this ticket's raw text begins, so it can be cut out and encoded in
                // one piece at the end.
                int contentStart = ticket.Length;
                // Leading blank lines push the text down before the title.
                ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                // The title fills 30 columns and is followed by a 14-character box of asterisks
                // and spaces. The next line starts with 30 spaces so the box stays aligned.
                ticket.Append(PadField("WEIGHBRIDGE TICKET", 30));
                ticket.Append("*");
                ticket.Append(new string(' ', 12));
                ticket.Append("*");
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 30));
                ticket.Append("*");
                ticket.Append(PadField("", 12, 'C'));
                ticket.Append("*      ");
                string ticketlbl = "TICKET NO:";
                // ToLower makes the code case-insensitive: "I" gives INWARDS and "O" gives
                // OUTBOUND. Otherwise cash tickets read PUBLIC and all others TICKET NO. A null
                // OutletActivityCode throws here.
                if (ticketData.OutletActivityCode.ToLower() == "i")
                                    ticketlbl = "INWARDS:"; 
                else if (ticketData.OutletActivityCode.ToLower() == "o") 
                                    ticketlbl = "OUTBOUND:"; 
                else if (ticketData.PrintCashValues) 
                                    ticketlbl = "PUBLIC:";
                // The label and the number take 15 columns each, so a longer ticket number is cut
                // to 15 characters.
                ticket.Append(PadField(ticketlbl, 15));
                ticket.Append(PadField(ticketData.TicketNo, 15));
                ticket.Append("\r\n\r\n");

                // Address Block computation
                ticket.Append(PadField(ticketData.AccountName, 35));
                // The account name and the delivery name sit side by side in 35-column halves. The
                // address rows below keep the same split after a one-space indent.
                ticket.Append(PadField(ticketData.DeliveryAddressName, 35));
                ticket.Append("\r\n");

                //Combine Address
                string[] deliveryAddress = new string[6];
                // Counts the filled slots so that lines pack upward with no gaps. Delivery can
                // fill at most five slots, so the sixth stays null.
                int deliveryaddressln = 0;
                if (!string.IsNullOrEmpty(ticketData.DeliveryAddressLine1))
                {
                    deliveryAddress[deliveryaddressln] = ticketData.DeliveryAddressLine1;
                    deliveryaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.DeliveryAddressLine2))
                {
                    deliveryAddress[deliveryaddressln] = ticketData.DeliveryAddressLine2;
                    deliveryaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.DeliveryAddressLine3))
                {
                    deliveryAddress[deliveryaddressln] = ticketData.DeliveryAddressLine3;
                    deliveryaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.DeliveryAddressPostcode))
                {
                    deliveryAddress[deliveryaddressln] = ticketData.DeliveryAddressPostcode;
                    deliveryaddressln++;
                }
                if (ticketData.IsOrder)
                {
                    // For orders the contact line is added even when the name and phone are empty,
                    // giving a line that holds just a space.
                    deliveryAddress[deliveryaddressln] = $"{ticketData.DeliveryAddressContactName} {ticketData.DeliveryAddressContactTel}";
                    deliveryaddressln++;
                }

                // The account side can fill all six slots, with the account number always placed
                // after the address lines.
                string[] accountAddress = new string[6];
                int accountaddressln = 0;
                if (!string.IsNullOrEmpty(ticketData.AccountAddressLine1))
                {
                    accountAddress[accountaddressln] = ticketData.AccountAddressLine1;
                    accountaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.AccountAddressLine2))
                {
                    accountAddress[accountaddressln] = ticketData.AccountAddressLine2;
                    accountaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.AccountAddressLine3))
                {
                    accountAddress[accountaddressln] = ticketData.AccountAddressLine3;
                    accountaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.AccountAddressLine4))
                {
                    accountAddress[accountaddressln] = ticketData.AccountAddressLine4;
                    accountaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.AccountAddressPostcode))
                {
                    accountAddress[accountaddressln] = ticketData.AccountAddressPostcode;
                    accountaddressln++;
                }
                if (!string.IsNullOrEmpty(ticketData.AccountNo))
                {
                    accountAddress[accountaddressln] = ticketData.AccountNo;
                    accountaddressln++;
                }

                //Build Account Str
                ticket.Append(" ");
                ticket.Append(PadField(accountAddress[0], 35));
                ticket.Append(PadField(deliveryAddress[0], 35));
                ticket.Append("\r\n");

                ticket.Append(" ");
                ticket.Append(PadField(accountAddress[1], 35));
                ticket.Append(PadField(deliveryAddress[1], 35));
                ticket.Append("\r\n");

                ticket.Append(" ");
                ticket.Append(PadField(accountAddress[2], 35));
                ticket.Append(PadField(deliveryAddress[2], 35));
                ticket.Append("\r\n");

                ticket.Append(" ");
                ticket.Append(PadField(accountAddress[3], 35));
                ticket.Append(PadField(deliveryAddress[3], 35));
                ticket.Append("\r\n");

                ticket.Append(" ");
                ticket.Append(PadField(accountAddress[4], 35));
                ticket.Append(PadField(deliveryAddress[4], 35));
                ticket.Append("\r\n");

                ticket.Append(" ");
                ticket.Append(PadField(accountAddress[5], 35));
                ticket.Append(PadField(deliveryAddress[5], 35));
                ticket.Append("\r\n");

                //Seperate Notes into 3 lines for Text Ticket length
                string[] notes = SplitLines(ticketData.Notes, 30, 3);
                // "Comments: " starts at column 30 and is 10 characters wide, so the two
                // continuation lines are indented 40 to start under the first. Null entries from
                // SplitLines append nothing.
                ticket.Append(new string(' ', 30));
                ticket.Append("Comments: ");
                ticket.Append(notes[0]);
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 40));
                ticket.Append(notes[1]);
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 40));
                ticket.Append(notes[2]);
                ticket.Append("\r\n");

                // Labels on these rows take 20 columns, so their values start at column 20.
                ticket.Append(PadField("Waste Carrier ID:", 20));
                ticket.Append(PadField(ticketData.Supplierlicense, 15));                
                ticket.Append("\r\n");

                ticket.Append(PadField("VAT No:", 20));
                ticket.Append(PadField("", 10));
                ticket.Append("\r\n");

                //Vehicle and Payment Method
                ticket.Append(PadField("Vehicle Reg:", 20));
                // The payment method follows the 15-column vehicle field on the same line; the
                // line ends with the newline that opens the product section.
                ticket.Append(PadField(ticketData.Vehicle, 15));
                ticket.Append(PadField(ticketData.PaymentMethod, 15));

                //Product & Weights
                ticket.Append("\r\n");
                // Product rows use 30 columns for the product, 25 for the date, 8 for the label, 8
                // for the right-aligned weight and 5 for the unit, so the units end at column 76.
                ticket.Append(PadField(ticketData.Product, 30));
                // The format string starts with a space, so each date is preceded by a space. A
                // null date formats as empty and becomes 25 spaces.
                ticket.Append(PadField(String.Format("{0: dd-MM-yyyy HH:mm:ss}", ticketData.GrossWeightDateTime), 25));
                ticket.Append(PadField("Gross", 8));
                ticket.Append(PadField(ticketData.GrossWeight, 8, 'R'));
                ticket.Append(PadField(ticketData.Unit, 5, 'R'));
                ticket.Append("\r\n");
                ticket.Append(PadField(ticketData.ProductDescription, 30));
                ticket.Append(PadField(String.Format("{0: dd-MM-yyyy HH:mm:ss}", ticketData.TareWeightDateTime), 25));
                ticket.Append(PadField("Tare", 8));
                ticket.Append(PadField(ticketData.TareWeight, 8, 'R'));
                ticket.Append(PadField(ticketData.Unit, 5, 'R'));
                ticket.Append("\r\n");

                // 20 + 10 + 25 columns bring "Nett" to column 55, under the Gross and Tare labels
                // above.
                ticket.Append(PadField("EWC Code", 20));
                ticket.Append(PadField(ticketData.EWCCode, 10));
                ticket.Append(new string(' ', 25));
                ticket.Append(PadField("Nett", 8));
                ticket.Append(PadField(ticketData.NetWeight, 8, 'R'));
                ticket.Append(PadField(ticketData.Unit, 5, 'R'));
                ticket.Append("\r\n");

                ticket.Append(PadField(ticketData.EWCDescription, 30));
                ticket.Append("\r\n");

                //SIC Code
                ticket.Append(PadField("SIC Code:", 20));
                ticket.Append(PadField(ticketData.SICCode, 10));
                ticket.Append("\r\n");

                string ppu = "";
                string net = "";
                string vatt = "";
                string gross = "";
                // The four cash strings stay empty unless PrintCashValues is set, which leaves the
                // rows below as indentation only.
                if (ticketData.PrintCashValues)
                {
                    // Each amount has the pound sign removed and is right-aligned in 11 columns
                    // after a 9-character label. So "£12.50" becomes "      12.50", and all four
                    // figures end in the same column.
                    ppu = "P/Tonne  " + PadField(string.IsNullOrEmpty(ticketData.PPU) ? "" : ticketData.PPU.Replace(@"£", ""), 11, 'R');
                    net = "Nett     " + PadField(string.IsNullOrEmpty(ticketData.PaymentNett) ? "" : ticketData.PaymentNett.Replace(@"£", ""), 11, 'R');
                    vatt = "VATT     " + PadField(string.IsNullOrEmpty(ticketData.PaymentVatt) ? "" : ticketData.PaymentVatt.Replace(@"£", ""), 11, 'R');
                    gross = "Total    " + PadField(string.IsNullOrEmpty(ticketData.PaymentGross) ? "" : ticketData.PaymentGross.Replace(@"£", ""), 11, 'R');
                }

                //SkipTicket
                ticket.Append(PadField("Waste Transfer No.", 20));
                ticket.Append(PadField(ticketData.SkipTicketNo, 10));

                // The transfer line already fills 30 columns, so 25 more spaces place the price at
                // column 55, where the indented Nett, VATT and Total lines also start.
                ticket.Append(new string(' ', 25) + ppu);
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 55) + net);
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 55) + vatt);
                ticket.Append("\r\n");
                ticket.Append(new string(' ', 55) + gross);
                ticket.Append("\r\n");

                //Wit of Rights
                ticket.Append("\r\n");
                ticket.Append("Received Payment For The Materials Above Of Which I Am The Rightful Owner\r\n");
                ticket.Append("       Or On Behalf Of The Owner With His Knowledge And Consent\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                
                ticket.Append(PadField("Received By", 40));
                ticket.Append("Signature");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("\r\n");
                ticket.Append("       A Tally Roll Record of This Transaction Will Be Kept For Six Months\r\n");
                // Takes everything appended since contentStart, truncates the builder back to that
                // point and re-appends the text encoded, so < or & in a field cannot end the
                // textarea early. "A&B" is written as "A&amp;B" and shown as A&B.
                string content = ticket.ToString(contentStart, ticket.Length - contentStart);
                ticket.Length = contentStart;
                ticket.Append(WebUtility.HtmlEncode(content));
                ticket.Append("</textarea>");
            }

            ticket.Append("</body>");
            ticket.Append("\r\n");
            ticket.Append("</html>");
            ticket.Append("\r\n");
            return ticket.ToString();
        }

        /// <summary>
        /// Always returns exactly padding characters. Null or empty input counts as "", and longer
        /// text keeps its first padding characters. 'L' pads on the right, 'R' pads on the left,
        /// and any other character centres the text.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L')
        {
            field = String.IsNullOrEmpty(field) ? "" : field;

            if (field.Length >= padding)
                return field.Substring(0, padding);

            if (align == 'L')
                return field + new String(' ', (padding - field.Length));

            if (align == 'R')
                return new String(' ', (padding - field.Length)) + field;

            //Default is to center the field
            int centerPadding = (padding - field.Length) / 2;
            // Centring puts the odd space on the left: "AB" in 7 gives centerPadding 2 and "AB  ",
            // then 3 leading spaces make "   AB  ".
            field = field + new String(' ', centerPadding);
            return new String(' ', (padding - field.Length)) + field;
        }

        /// <summary>
        /// Drops trailing zeros after a decimal point, then a bare trailing point: "12.500" becomes
        /// "12.5" and "3.00" becomes "3". Text with no point, such as "100", is returned unchanged.
        /// A null field throws.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field)
        {

            while (field.Contains('.') == true && field.EndsWith("0"))
                field = field.Substring(0, field.Length - 1);

            if (field.EndsWith("."))
                field = field.Substring(0, field.Length - 1);

            return field;
        }

        /// <summary>
        /// Returns an array of maxLines entries, with unused entries left null; null or empty input
        /// returns all nulls.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines)
        {
            int lineCount = 0;
            string[] response = new string[maxLines];

            if (String.IsNullOrEmpty(field))
                return response;

            // A leading ", " is dropped, and line breaks become spaces so the text wraps as one
            // paragraph.
            if (field.StartsWith(", "))
                field = field.Substring(2);

            field = field.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim();

            // Any text still left after maxLines lines is dropped.
            while (field.Length > 0 && lineCount < maxLines)
            {
                string potentialResponse = field.Substring(0, (field.Length > maxLength ? maxLength : field.Length));

                if (field.Length <= maxLength)
                {
                    response[lineCount] = potentialResponse;
                    field = "";
                }
                else
                {
                    // Breaks at the last space inside the window, or cuts at exactly maxLength
                    // when there is no space. With maxLength 10, "hello big world" gives "hello
                    // big" and then "world".
                    response[lineCount] = potentialResponse.Contains(' ') ? potentialResponse.Substring(0, potentialResponse.LastIndexOf(' ')) : potentialResponse;
                    // Removing exactly the taken length and then trimming leading spaces also
                    // drops the space where the break was made.
                    field = field.Substring(response[lineCount].Length).TrimStart();
                }

                lineCount++;
            }

            return response;
        }
    }
}
