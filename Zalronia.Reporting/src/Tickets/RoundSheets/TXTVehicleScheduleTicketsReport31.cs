/*
 * Builds the HTML print page for a second ticket layout, with one read-only textarea of
 * fixed-column text rows per job; a null job ends the list. The account and delivery addresses are
 * joined into comma-separated strings and wrapped by SplitLines into two 55-character rows each.
 * Jobs whose outlet or tipping-outlet code is PVOL or SVOL get a mix-detail layout driven by the
 * first product. Other jobs get a layout with description, contact, notes, payment and quantity
 * rows. The wrapped descriptions and the notes emit a fixed number of line breaks whichever path
 * runs, so later rows keep their place. All cell text goes through PadField for width and HTML
 * encoding.
 */
namespace Zalronia.Reporting.Tickets.RoundSheets
{
    using static FenbeNia.OperationsHelper;
    using static FenbeNia.RollPrinterHelper;
    using Zalronia.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using FenbeNia;

    public class TXTVehicleScheduleTicketsReport31
    {
        public string GetTicketText(List<JobItem> data, CompanyInformation sender, TextTicketSettings settings)
        {
            var ticket = new StringBuilder();

            ticket.Append("<!DOCTYPE html>" +
                          "\r\n" +
                          "<html>");
            ticket.Append("\r\n");
            ticket.Append("<head>");
            ticket.Append("\r\n");

            // Line height, textarea width and height, and font size come from settings. {0} is
            // reused for every line-height and {2} for both heights. The doubled braces become
            // single braces under string.Format.
            ticket.Append(string.Format(
                        @"<style>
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
                                font-size: {3}pt;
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
                        </style>",
                        settings.LineHeight, settings.TextAreaWidth, settings.TextAreaHeight, settings.FontSize));

            // On load the page opens the print dialog, then closes the window after 1 millisecond.
            ticket.Append(@"<script>
                    function window_onload(){
                        window.print();
                        setTimeout(function(){window.close();}, 1);
                    }
                </script>
                ");
            ticket.Append("</head>" +
                          "\r\n");
            // The three line breaks after the body tag sit outside any textarea, before the first
            // ticket.
            ticket.Append("<body onload=\"window_onload();\">" + "\r\n\r\n\r\n");

            foreach (JobItem job in data)
            {
                // A null entry ends the loop, so any jobs after it in the list get no ticket.
                if (job == null)
                {
                    break;
                }

                ticket.Append("<textarea readonly=\"readonly\">");

                // The parser drops the break directly after the textarea start tag, so the two dot
                // rows are the first visible rows.
                ticket.Append("\r\n.\r\n.\r\n");

                // 1
                ticket.Append(new string(' ', 77));
                // Rows 1, 3 and 5 place the ticket number, type and date at column 77.
                ticket.Append(PadField(job.TicketNo, 15));
                ticket.Append("\r\n");

                // 2
                ticket.Append("\r\n");

                // 3
                ticket.Append(new string(' ', 77));
                ticket.Append(PadField(job.Type, 15));
                ticket.Append("\r\n");

                // 4
                ticket.Append("\r\n");

                // 5
                ticket.Append(new string(' ', 77));
                ticket.Append(PadField(job.Date, 10));
                ticket.Append("\r\n");

                // 6
                ticket.Append("\r\n");

                // The account text starts with the account name and address name joined with no
                // separator, then adds each later non-empty part after ", ". If both names are
                // empty, the text begins with ", ", which SplitLines strips. The delivery text
                // follows the same pattern, starting from the short delivery address.
                string account = "";
                string delivery = "";
                if (!string.IsNullOrEmpty(job.AccountName))
                {
                    account += job.AccountName;
                }

                if (!string.IsNullOrEmpty(job.AccountAddressName))
                {
                    account += job.AccountAddressName;
                }

                if (!string.IsNullOrEmpty(job.AccountAddressLine1))
                {
                    account = account + ", " + job.AccountAddressLine1;
                }

                if (!string.IsNullOrEmpty(job.AccountAddressLine2))
                {
                    account = account + ", " + job.AccountAddressLine2;
                }

                if (!string.IsNullOrEmpty(job.AccountAddressLine3))
                {
                    account = account + ", " + job.AccountAddressLine3;
                }

                if (!string.IsNullOrEmpty(job.AccountAddressLine4))
                {
                    account = account + ", " + job.AccountAddressLine4;
                }

                if (!string.IsNullOrEmpty(job.AccountAddressPostcode))
                {
                    account = account + ", " + job.AccountAddressPostcode;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressShort))
                {
                    delivery += job.DeliveryAddressShort;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine1))
                {
                    delivery = delivery + ", " + job.DeliveryAddressLine1;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine2))
                {
                    delivery = delivery + ", " + job.DeliveryAddressLine2;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine3))
                {
                    delivery = delivery + ", " + job.DeliveryAddressLine3;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressLine4))
                {
                    delivery = delivery + ", " + job.DeliveryAddressLine4;
                }

                if (!string.IsNullOrEmpty(job.DeliveryAddressPostcode))
                {
                    delivery = delivery + ", " + job.DeliveryAddressPostcode;
                }

                // Each address wraps into two rows of 55 characters, and text beyond two rows is
                // dropped. A row left null prints blank because of the " " prefix added when it is
                // written.
                string[] accountLines = SplitLines(account, 55, 2);
                string[] deliveryLines = SplitLines(delivery, 55, 2);

                // 7
                ticket.Append(new string(' ', 72));
                // ToUpper is called directly, so AccountCode must not be null here. The code sits
                // at column 72.
                ticket.Append(PadField(job.AccountCode.ToUpper(), 25)); 
                ticket.Append("\r\n");

                // 8
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + accountLines[0], 55));
                ticket.Append(new string(' ', 15));
                // Rows 8 and 9 carry the SIC code and the customer order number at column 72 (2 +
                // 55 + 15). The 10-character label leaves 15 characters for the code.
                ticket.Append(PadField("SIC Code: " + job.SicCode, 25));
                ticket.Append("\r\n");

                // 9
                ticket.Append(new string(' ', 2));
                ticket.Append(PadField(" " + accountLines[1], 55));
                ticket.Append(new string(' ', 15));
                ticket.Append(PadField(job.CustomerOrderNo, 25));
                ticket.Append("\r\n");
                
                // 10
                ticket.Append("\r\n");


                // Is this a Waste Outlet?
                if ((!string.IsNullOrEmpty(job.OutletCode) ? job.OutletCode.ToUpper() == "PVOL" : false) ||
                    (!string.IsNullOrEmpty(job.OutletCode) ? job.OutletCode.ToUpper() == "SVOL" : false) ||
                    (!string.IsNullOrEmpty(job.TippOutletCode) ? job.TippOutletCode.ToUpper() == "PVOL" : false) ||
                    (!string.IsNullOrEmpty(job.TippOutletCode) ? job.TippOutletCode.ToUpper() == "SVOL" : false))
                {
                    // The first product supplies the mix details on rows 26 and 29. If Products is
                    // empty, product is null and those fields print blank.
                    var product = job.Products?.FirstOrDefault();

                    // 11
                    ticket.Append(new string(' ', 70));
                    // A description of up to 27 characters takes one row. A longer one wraps onto
                    // two rows at 27 characters each. Any text past those two rows is dropped.
                    // A null ProductDescription is treated as empty.
                    if ((job.ProductDescription ?? "").Length <= 27)
                    {
                        ticket.Append(PadField(job.ProductDescription ?? "", 27));
                        ticket.Append("\r\n");
                    }
                    else
                    {
                        // The second part of the description goes on its own row at the same
                        // column 70. With the break after the if, each path writes two breaks: a
                        // short description gets one row plus a blank row. Either way, row 12
                        // stays in place.
                        var desc = SplitLines(job.ProductDescription, 27, 2);
                        ticket.Append(PadField(desc[0], 27));
                        ticket.Append("\r\n");

                        ticket.Append(new string(' ', 70));
                        ticket.Append(PadField(desc[1], 27));
                    }
                    ticket.Append("\r\n");

                    // 12
                    ticket.Append("\r\n");

                    // 13
                    ticket.Append(new string(' ', 9));
                    // SiteContact fills two cells on this row: 25 characters wide at column 9, and
                    // 15 wide at column 71 (9 + 25 + 37).
                    ticket.Append(PadField(job.SiteContact, 25));
                    ticket.Append(new string(' ', 37));
                    ticket.Append(PadField(job.SiteContact, 15));
                    ticket.Append("\r\n");

                    // 14
                    ticket.Append("\r\n");

                    // 15
                    ticket.Append(new string(' ', 71));
                    // The driver prints at column 71, the same column as the second contact cell
                    // above.
                    ticket.Append(PadField(job.Driver, 13));
                    ticket.Append("\r\n");

                    // 16
                    ticket.Append(new string(' ', 5));
                    // Delivery rows in this layout start at column 5 rather than 2. The vehicle
                    // sits at column 71 (5 + 55 + 11), under the driver.
                    ticket.Append(PadField(" " + deliveryLines[0], 55));
                    ticket.Append("\r\n");

                    // 17
                    ticket.Append(new string(' ', 5));
                    ticket.Append(PadField(" " + deliveryLines[1], 55));
                    ticket.Append(new string(' ', 11));
                    ticket.Append(PadField(job.Vehicle, 10));
                    ticket.Append("\r\n");

                    // 18
                    ticket.Append("\r\n");

                    // 19
                    ticket.Append("\r\n");

                    // 20
                    ticket.Append("\r\n");

                    // 21
                    ticket.Append(new string(' ', 9));
                    // Time sits at column 9, and the authorisation text starts at column 27 (9 +
                    // 13 + 5). Row 21 ends at the break marked 22.
                    ticket.Append(PadField(job.Time, 13));
                    ticket.Append(new string(' ', 5));
                    ticket.Append(PadField(job.PaymentCreditAuthNo != null ? "AUTHORISATION CODE : " + job.PaymentCreditAuthNo : "", 25));
                    
                    // 22
                    ticket.Append("\r\n");

                    // 23
                    ticket.Append("\r\n");

                    // 24
                    ticket.Append("\r\n");

                    // 25
                    ticket.Append("\r\n\r\n");

                    // 26
                    ticket.Append(new string(' ', 3));
                    // The mix columns start at 3, 18, 34, 45 and 55. A null product gives null for
                    // each cell, and PadField turns that into spaces, so the columns keep their
                    // width.
                    ticket.Append(PadField(product?.Code, 10));
                    ticket.Append(new string(' ', 5));
                    ticket.Append(PadField(product?.RMCAggregateSize, 10));
                    ticket.Append(new string(' ', 6));
                    ticket.Append(PadField(product?.RMCCementType, 5));
                    ticket.Append(new string(' ', 6));
                    ticket.Append(PadField(product?.RMCMixDescription, 5));
                    ticket.Append(new string(' ', 5));
                    ticket.Append(PadField(product?.RMCClassCode, 10));
                    ticket.Append("\r\n");

                    // 27
                    ticket.Append("\r\n");

                    // 28
                    ticket.Append("\r\n");
                    
                    // 29
                    ticket.Append(new string(' ', 3));
                    // Row 29 places the minimum cement content at column 3, a blank cell at 23,
                    // the batch code at 43 and the quantity at 88.
                    ticket.Append(PadField(product?.RMCMinCementContent, 10));
                    ticket.Append(new string(' ', 10));
                    // This empty 10-character cell only holds a gap between the cement content and
                    // the batch code.
                    ticket.Append(PadField("", 10));
                    ticket.Append(new string(' ', 10));
                    ticket.Append(PadField(product?.RMCBatchCode, 10));
                    ticket.Append(new string(' ', 35));
                    // Qty uses its default ToString here, with no fixed number of decimals, in a
                    // 7-character cell.
                    ticket.Append(PadField(job.Qty.ToString(), 7));
                    ticket.Append("\r\n");

                    // 30
                    // 31
                    // 32
                    // 33
                    // 34
                    // 35
                    ticket.Append("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");

                    // Cash jobs with any payment type other than 6 get net, VAT and gross at
                    // column 87, each on its own row with a blank row between. F2 gives two
                    // decimals in the current culture: 1234.5 becomes "1234.50", and "123456.78"
                    // is cut to "123456.7" by the 8-character cell. For other jobs these four rows
                    // are absent, which only shortens the blank tail, since only line breaks
                    // follow.
                    if (job.bIsCashJob && job.PaymentType != 6)
                    {
                        ticket.Append(new string(' ', 87));
                        ticket.Append(PadField(job.PaymentNet.ToString("F2"), 8));
                        ticket.Append("\r\n");

                        // 36
                        ticket.Append("\r\n");

                        // 37
                        ticket.Append(new string(' ', 87));
                        ticket.Append(PadField(job.PaymentVat.ToString("F2"), 8));
                        ticket.Append("\r\n");

                        // 38
                        ticket.Append("\r\n");

                        // 39
                        ticket.Append(new string(' ', 87));
                        ticket.Append(PadField(job.PaymentGross.ToString("F2"), 8));
                    }

                    // 40
                    ticket.Append("\r\n");

                    // 41
                    ticket.Append("\r\n");

                    // 42
                    ticket.Append("\r\n\r\n");
                }
                else
                {
                    // 11
                    ticket.Append(new string(' ', 72));
                    // SiteTel prints at column 72. The row ends at the double break below, which
                    // also leaves row 12 blank.
                    ticket.Append(PadField(job.SiteTel, 25));
                    
                    // 12
                    string desc = "";
                    // Regular jobs show the product description with the first product's EWC code.
                    // Other job types show the waste type with the job's own EWC code.
                    // An empty Products list adds no EWC code.
                    if (job.JobType == OperationJobType.Regular)
                    {
                        // For example, ProductDescription "Soil" with a first-product EWC code
                        // "C1" gives "Soil - C1", and with no code it stays "Soil".
                        desc = job.ProductDescription +
                                          (job.Products != null &&
                                           !string.IsNullOrEmpty(job.Products.FirstOrDefault()?.EWCCode)
                                              ? " - " + job.Products.FirstOrDefault().EWCCode : "");
                    }
                    else
                    {
                        desc = job.WasteTypeDescription + (!string.IsNullOrEmpty(job.EwcCode)
                                              ? " - " + job.EwcCode
                                              : "");
                    }

                    
                    ticket.Append("\r\n\r\n");

                    // 13
                    ticket.Append(new string(' ', 73));
                    // When the description wraps, its second part is appended after the contact
                    // and telephone on the next row. The offsets 14 + 23 + 4 + 13 + 19 put it at
                    // column 73, under the first part. Both paths end with the single break below,
                    // so row 14 stays put.
                    if (desc.Length <= 27)
                    {
                        ticket.Append(PadField(desc ?? "", 27));
                        ticket.Append("\r\n");
                        ticket.Append(new string(' ', 14));
                        ticket.Append(PadField(job.AccountContact, 23));
                        ticket.Append(new string(' ', 4)); 
                        ticket.Append(PadField(job.AccountContactTel, 13));
                    }
                    else
                    {
                        var descLines = SplitLines(desc, 27, 2);
                        ticket.Append(PadField(descLines[0], 27));
                        ticket.Append("\r\n");
                        ticket.Append(new string(' ', 14));
                        ticket.Append(PadField(job.AccountContact, 23));
                        ticket.Append(new string(' ', 4));
                        ticket.Append(PadField(job.AccountContactTel, 13));

                        ticket.Append(new string(' ', 19));
                        ticket.Append(PadField(descLines[1], 27));
                    }
                    ticket.Append("\r\n");
                    
                    // 14
                    ticket.Append(new string(' ', 75));

                    // Regular jobs show the vehicle type here and other jobs the product
                    // description, at column 75. A value of up to 27 characters prints one row and
                    // a blank row; a longer one prints two rows. Either way two breaks are
                    // written.
                    if (job.JobType == OperationJobType.Regular)
                    {
                        if ((job.VehicleType ?? "").Length <= 27)
                        {
                            ticket.Append(PadField(job.VehicleType, 27));
                            ticket.Append("\r\n\r\n");
                        }
                        else
                        {
                            var vehicleType = SplitLines(job.VehicleType, 27, 2);
                            ticket.Append(PadField(vehicleType[0], 27));
                            ticket.Append("\r\n");
                            ticket.Append(new string(' ', 75));
                            ticket.Append(PadField(vehicleType[1], 27));
                            ticket.Append("\r\n");
                        }
                    }
                    else
                    {
                        if ((job.ProductDescription ?? "").Length <= 27)
                        {
                            ticket.Append(PadField(job.ProductDescription, 27));
                            ticket.Append("\r\n\r\n");
                        }
                        else
                        {
                            var prodDesc = SplitLines(job.ProductDescription, 27, 2);
                            ticket.Append(PadField(prodDesc[0], 27));
                            ticket.Append("\r\n");
                            ticket.Append(new string(' ', 75));
                            ticket.Append(PadField(prodDesc[1], 27));
                            ticket.Append("\r\n");
                        }
                    }
                    
                    // 15
                    ticket.Append(new string(' ', 2));
                    // Delivery rows start at column 2 in this layout. Outlet name and outlet waste
                    // code share a 35-character cell at column 62 (2 + 55 + 5).
                    ticket.Append(PadField(" " + deliveryLines[0], 55));
                    ticket.Append("\r\n");

                    // 16
                    ticket.Append(new string(' ', 2));
                    ticket.Append(PadField(" " + deliveryLines[1], 55));
                    ticket.Append(new string(' ', 5));
                    ticket.Append(PadField(job.OutletName + " " + job.OutletWasteCode, 35));
                    ticket.Append("\r\n");

                    // 17
                    ticket.Append("\r\n");

                    // 18
                    ticket.Append("\r\n");

                    // 19
                    ticket.Append(new string(' ', 14));
                    // Contact and telephone share a 30-character cell at column 14, and driver and
                    // vehicle share a 25-character cell at column 62.
                    ticket.Append(PadField(job.SiteContact + " " + job.SiteTel, 30));
                    ticket.Append(new string(' ', 18));
                    ticket.Append(PadField(job.Driver + " " + job.Vehicle, 25));
                    ticket.Append("\r\n");

                    // 20
                    ticket.Append("\r\n");

                    // 21
                    ticket.Append("\r\n");

                    // 22
                    ticket.Append("\r\n");

                    // 23
                    ticket.Append("\r\n");


                    // Notes are flattened to one line and laid out in rows of 70, chosen by length
                    // / 70 using integer division. Under 70 characters gives one row and a blank
                    // row, and 70 to 139 gives two rows, with exactly 70 leaving the second row
                    // empty. 140 or more gives three rows, and text past 210 is cut by PadField.
                    // For 150 characters the quotient is 2, and the rows hold characters 0-69,
                    // 70-139 and 140-149. Every path, including no notes, writes two breaks before
                    // row 27.
                    if (!string.IsNullOrEmpty(job.Notes))
                    {
                        string text = job.Notes.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
                        var quotient = Convert.ToInt32(text.Length / 70);
                        switch (quotient)
                        {
                            case 0:
                                // 25
                                ticket.Append(new string(' ', 3));
                                ticket.Append(PadField(text, 70));
                                ticket.Append("\r\n");

                                // 26
                                ticket.Append("\r\n");
                                break;

                            case 1:
                                // 25
                                ticket.Append(new string(' ', 3));
                                ticket.Append(PadField(text.Substring(0, 70), 70));
                                ticket.Append("\r\n");

                                // 26
                                ticket.Append(new string(' ', 3));
                                ticket.Append(PadField(text.Substring(70, text.Length - 70), 70));
                                ticket.Append("\r\n");
                                break;

                            case 2:
                            default:
                                // 25
                                ticket.Append(new string(' ', 3));
                                ticket.Append(PadField(text.Substring(0, 70), 70));
                                ticket.Append("\r\n");

                                // 26
                                ticket.Append(new string(' ', 3));
                                ticket.Append(PadField(text.Substring(70, text.Length - 70), 70));
                                ticket.Append("\r\n");

                                // 27
                                ticket.Append(new string(' ', 3));
                                ticket.Append(PadField(text.Substring(140, text.Length - 140), 70));
                                break;
                        }
                    }
                    else
                    {
                        // 25
                        // 26
                        ticket.Append("\r\n\r\n");
                        
                    }

                    // 27
                    ticket.Append("\r\n");

                    // 28
                    ticket.Append(new string(' ', 5));
                    // Payment types 7 and 3 print the card text, 2 prints the cash text and 4 the
                    // cheque text, starting at column 5. Any other type prints 15 spaces.
                    switch (job.PaymentType)
                    {
                        case 7:
                            ticket.Append(PadField("PAID  BY CARD", 60));
                            break;

                        case 3:
                            ticket.Append(PadField("PAID  BY CARD", 60));
                            break;

                        case 2:
                            ticket.Append(PadField("TO PAY CASH", 60));
                            break;

                        case 4:
                            ticket.Append(PadField("TO PAY CHEQUE", 60));
                            break;

                        default:
                            ticket.Append(PadField("", 15));
                            break;
                    }
                    ticket.Append("\r\n");
                    
                    // 29
                    ticket.Append(new string(' ', 5));
                    // The authorisation label appears only when the authorisation number is
                    // non-empty.
                    ticket.Append(PadField(!string.IsNullOrEmpty(job.PaymentCreditAuthNo) ? "AUTHORISATION CODE : " + job.PaymentCreditAuthNo : "", 60));

                    // 30
                    ticket.Append("\r\n\r\n\r\n");

                    // The quantity prints with two decimals at column 87. Cash jobs with a payment
                    // type other than 6 add the net amount on the next row, in a 9-character cell.
                    ticket.Append(new string(' ', 87));
                    ticket.Append(PadField(string.Format("{0:f2}", job.Qty), 8));
                    ticket.Append("\r\n");

                    if (job.bIsCashJob && (job.PaymentType != 6))
                    {
                        ticket.Append(new string(' ', 87));
                        ticket.Append(PadField(job.PaymentNet.ToString("F2"), 9));
                    }

                    // 33
                    ticket.Append("\r\n");

                    // 34
                    ticket.Append("\r\n");

                    // 35
                    ticket.Append(new string(' ', 87));
                    // Row 35 holds 87 spaces and nothing else.
                    ticket.Append("\r\n");

                    // 36
                    ticket.Append("\r\n");

                    // 37
                    ticket.Append("\r\n");

                    // 38
                    ticket.Append("\r\n");

                    // Cash jobs with a payment type other than 6 get VAT and gross at column 87,
                    // with blank rows around them; other jobs get four plain breaks. Both paths
                    // write four breaks, so the textarea ends at the same row.
                    if (job.bIsCashJob && (job.PaymentType != 6))
                    {
                        ticket.Append("\r\n\r\n");
                        ticket.Append(new string(' ', 87));
                        ticket.Append(PadField(job.PaymentVat.ToString("F2"), 8));
                        ticket.Append("\r\n\r\n");

                        ticket.Append(new string(' ', 87));
                        ticket.Append(PadField(job.PaymentGross.ToString("F2"), 9));
                    }
                    else
                    {
                        // 36
                        // 37
                        // 38
                        // 39
                        ticket.Append("\r\n\r\n\r\n\r\n");
                    }

                    // 40
                    // 41
                    // 42
                }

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
        /// Null or empty becomes blank, longer text keeps its first padding characters, and shorter
        /// text is space-padded, on the left when padFront is true. The padded result is then
        /// HTML-encoded, so a &lt; or &amp; in the data is written as an entity and shows as text
        /// inside the textarea.
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            if (field.Length >= padding) return WebUtility.HtmlEncode(field.Substring(0, padding));

            if (padFront) return WebUtility.HtmlEncode(new string(' ', padding - field.Length) + field);
            return WebUtility.HtmlEncode(field + new string(' ', padding - field.Length));
        }

        /// <summary>
        /// Wraps field into at most maxLines rows of up to maxLength characters each. Each row is
        /// cut at the last space in its chunk, or mid-word when there is none. A leading ", " left
        /// by the address builders is removed first, and newlines become spaces. For example, with
        /// maxLength 27, a 40-character text whose last space in the first 27 characters is at
        /// index 20 gives a 20-character first row; the trimmed remainder forms the second. Rows
        /// not reached stay null, and field must not be null.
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
                    // Each cut stops just before a space, so TrimStart removes that space before
                    // the next row is taken.
                    field = field.Substring(lines[currentLine].Length).TrimStart();
                }

                currentLine++;
            }

            return lines;
        }
    }
}
