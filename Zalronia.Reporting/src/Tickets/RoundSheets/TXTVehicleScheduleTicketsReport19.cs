/*
 * Builds a self-printing HTML page with one read-only textarea per job, placing each field at a
 * fixed row and column by means of blank lines and runs of spaces. Sizes and font come from
 * TextTicketSettings through a CSS template, and an onload script prints the page and then closes
 * the window. PadField pads or cuts every field to its column width and HTML-encodes it, which
 * keeps the columns aligned whatever the data. Null fields print as blanks, except the notes,
 * which must be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets {
    public class TXTVehicleScheduleTicketsReport19 {

        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings) {
            StringBuilder result = new StringBuilder();
            result.Append("<!DOCTYPE html>\r\n<html>"); result.Append("\r\n");
            result.Append("<head>"); result.Append("\r\n");

            // String.Format template: {0} is the line height and {1} and {2} are the textarea
            // width and height, all in millimetres. {3} is the font size, inserted as given, so it
            // must carry its own unit. Doubled braces emit literal CSS braces. Body, textarea and
            // div share one line height, so each text row lands at a predictable position.
            string css =
                "<style>\r\n" +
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
            result.Append(String.Format(css, settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));
            // The close is queued on a timer so that it runs after window.print returns rather
            // than inside the same call.
            result.Append("<script>\r\n" +
                "    function window_onload(){\r\n" +
                "        window.print();\r\n" +
                "        setTimeout(function(){window.close();}, 1);\r\n" +
                "    }\r\n" +
                "</script>\r\n");
            result.Append("</head>\r\n");

            //NOTE: We automatically invoke the print and close the window/dialog afterwards
            result.Append("<body onload=\"window_onload();\">\r\n");

            // Each job gets its own div with the same height as the textarea, so tickets follow
            // one another at a fixed pitch.
            foreach (var item in data) {
                result.Append("<div>\r\n");
                result.Append("<textarea readonly=\"readonly\">");

                // add newlines before the real text
                result.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");

                // The first row starts at column 2 and holds six fixed columns of 17, 15, 13, 10,
                // 10 and 12 characters, ending at column 79.
                result.Append(new string(' ', 2));
                result.Append(PadField(item.CustomerOrderNo, 17));
                result.Append(PadField(item.Date, 15));
                result.Append(PadField(item.TicketNo, 13));
                result.Append(PadField(item.Product, 10));
                result.Append(PadField(item.SicCode, 10));
                result.Append(PadField(item.Type, 12));


                result.Append("\r\n\r\n");
                // Address block: delivery lines go in a 25-character column at column 2 and
                // account lines in one at column 29, one row per line. Blank lines still take a
                // row, so the two sides stay paired line for line.
                result.Append(new string(' ', 2));
                result.Append(PadField(item.DeliveryAddressName, 25));
                result.Append(new string(' ', 2));
                result.Append(PadField(item.AccountAddressName, 25));

                result.Append("\r\n");
                result.Append(new string(' ', 2));
                result.Append(PadField(item.DeliveryAddressLine1, 25));
                result.Append(new string(' ', 2));
                result.Append(PadField(item.AccountAddressLine1, 25));

                result.Append("\r\n");
                result.Append(new string(' ', 2));
                result.Append(PadField(item.DeliveryAddressLine2, 25));
                result.Append(new string(' ', 2));
                result.Append(PadField(item.AccountAddressLine2, 25));

                result.Append("\r\n");
                result.Append(new string(' ', 2));
                result.Append(PadField(item.DeliveryAddressLine3, 25));
                result.Append(new string(' ', 2));
                result.Append(PadField(item.AccountAddressLine3, 25));

                result.Append("\r\n");
                result.Append(new string(' ', 2));
                result.Append(PadField(item.DeliveryAddressLine4, 25));
                result.Append(new string(' ', 2));
                result.Append(PadField(item.AccountAddressLine4, 25));

                result.Append("\r\n");
                result.Append(new string(' ', 2));
                result.Append(PadField(item.DeliveryAddressPostcode, 25));
                result.Append(new string(' ', 2));
                result.Append(PadField(item.AccountAddressPostcode, 25));

                result.Append("\r\n\r\n");
                result.Append(new string(' ', 2));
                string notesLine1 = "";
                string notesLine2 = "";

                // Notes are cut at 49 characters without regard to words, and each part is padded
                // or cut to 50. Anything beyond 99 characters is never printed. Notes must be
                // non-null here. Line breaks become spaces so they add no rows.
                string notes = item.Notes.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
                // Example: a 120-character note prints characters 1 to 49 on the first row and 50
                // to 99 on the second, losing the last 21. A 30-character note fills the first row
                // and leaves the second blank.
                if (notes.Length > 49) {
                    notesLine1 = notes.Substring(0, 49);
                    notesLine2 = notes.Substring(49);
                } else {
                    notesLine1 = notes;
                }
                result.Append(PadField(notesLine1, 50));
                result.Append("\r\n");
                result.Append(new string(' ', 2));
                result.Append(PadField(notesLine2, 50));

                result.Append("\r\n");
                // The EWC code sits alone at column 65 on the row below the notes.
                result.Append(new string(' ', 65));
                result.Append(PadField(item.EwcCode, 10));

                result.Append("\r\n\r\n");
                // Vehicle and driver each take a 20-character field at column 10, separated by a
                // blank row.
                result.Append(new string(' ', 10));
                result.Append(PadField(item.Vehicle, 20));

                result.Append("\r\n\r\n");
                result.Append(new string(' ', 10));
                result.Append(PadField(item.Driver, 20));

                result.Append("\r\n");
                // Totals column: the net, VAT, total and payment method rows all start at column
                // 60 and are 20 characters wide.
                result.Append(new string(' ', 60));
                // F2 prints the amount with two decimals and no currency symbol. PadField cuts the
                // whole label and amount to 20 characters.
                result.Append(PadField("Net " + String.Format("{0:F2}", item.PaymentNet), 20));

                result.Append("\r\n");
                result.Append(new string(' ', 60));
                result.Append(PadField("VAT " + String.Format("{0:F2}", item.PaymentVat), 20));

                result.Append("\r\n");
                result.Append(new string(' ', 60));
                result.Append(PadField("Total " + String.Format("{0:F2}", item.PaymentGross), 20));

                result.Append("\r\n");
                result.Append(new string(' ', 60));
                result.Append(PadField(item.PaymentMethod, 20));

                result.Append("\r\n\r\n\r\n");
                result.Append(new string(' ', 10));
                // Payment received prints two blank rows below the method, at column 10. The
                // textarea closes straight after it, with no trailing newline.
                result.Append(PadField(item.PaymentReceived, 20));


                result.Append("</textarea>");
                result.Append("</div>\r\n"); // close the above div
            }

            result.Append("</body>");
            result.Append("\r\n");
            result.Append("</html>");
            result.Append("\r\n");

            return result.ToString();
        }

        /// <summary>
        /// Returns exactly padding characters before encoding. Longer text is cut; shorter text is
        /// padded on the right for 'L', on the left for 'R', and on both sides for any other align
        /// value. Encoding runs last, so '&amp;' becomes '&amp;amp;' in the markup but still shows
        /// as one character in the textarea, and the columns hold. Centre example: 'ABC' in 6 gains
        /// 1 space after to make 'ABC ', then 2 before, giving '  ABC '.
        /// </summary>
        private string PadField(string field, int padding, char align = 'L') {
            field = String.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding) return WebUtility.HtmlEncode(field.Substring(0, padding));

            if (align == 'L') return WebUtility.HtmlEncode(field + new String(' ', padding - field.Length));
            else if (align == 'R') return WebUtility.HtmlEncode(new String(' ', padding - field.Length) + field);
            else {
                //Assume override align centre
                int padToAdd = ((padding - field.Length) / 2);
                field = field + new string(' ', padToAdd);
                return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            }
        }

        /// <summary>
        /// Drops trailing zeros after a decimal point, then a bare point: '12.50' gives '12.5',
        /// '3.00' gives '3', and '100' is unchanged because it has no point.
        /// </summary>
        private string TrimTrailingDecimalZeros(string field) {
            while (field.Contains('.') && field.EndsWith("0")) field = field.Substring(0, field.Length - 1);
            if (field.EndsWith(".")) field = field.Substring(0, field.Length - 1);
            return field;
        }

        /// <summary>
        /// Wraps text into at most maxLines lines of up to maxLength characters, breaking at the
        /// last space in each window, with null for unfilled lines and overflow dropped. A leading
        /// ', ' is removed first. Example with maxLength 10 and maxLines 2: ', Unit 4 Mill Lane
        /// Estate' gives 'Unit 4' and 'Mill Lane', and 'Estate' is dropped.
        /// </summary>
        private string[] SplitLines(string field, int maxLength, int maxLines) {
            int linesIndex = 0;
            string[] lines = new string[maxLines];
            if (field.StartsWith(", ")) field = field.Substring(2);
            field = field.Replace("\n", " ").Trim();

			while (field.Length > 0 && linesIndex < maxLines) {
                string trimmedField = field.Substring(0, field.Length > maxLength ? maxLength : field.Length);
				if (field.Length <= maxLength) {
					lines[linesIndex] = trimmedField;
					field = "";
				} else {
					if (trimmedField.Contains(' ')) {
						lines[linesIndex] = trimmedField.Substring(0, trimmedField.LastIndexOf(' '));
						field = field.Substring(lines[linesIndex].Length);
					} else {
						lines[linesIndex] = trimmedField;
						// There is no space in the window, so the word is cut hard at maxLength
						// and the rest continues on the next line.
						field = field.Substring(maxLength);
					}
					field = field.TrimStart();
				}
				linesIndex++;
			}
            return lines;
        }
    }
}
