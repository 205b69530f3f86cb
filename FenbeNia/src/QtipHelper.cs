/*
 * Builds HTML fragments for hover popups: a supplier's contact table, a quote's item list, a
 * material order's product list, and a vehicle's mobile and connectivity status. Each method
 * fetches one non-deleted record by its key from the ZalroniaDataContext and returns null when
 * none matches. Otherwise it concatenates markup in a StringBuilder. Database text goes through
 * HttpUtility encoding before it enters the markup. Values placed inside inline script are
 * JavaScript-encoded first and then attribute-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class QtipHelper
    {
        /// <summary>
        /// Returns null for an unknown or deleted supplier code. Contacts flagged Deleted are left
        /// out, and the rest keep the collection's order.
        /// </summary>
        public static string GetSupplierContact(string supplierCode, ZalroniaDataContext dc)
        {
            string result = null;

            var supplier = dc.Suppliers.Where(a => a.Deleted == false && a.Code == supplierCode).FirstOrDefault();

            if (supplier != null)
            {
                var contacts = supplier.Contacts.Where(a => a.Deleted == false).Select(a => new
                {
                    a.FirstName,
                    a.Surname,
                    a.Email,
                    a.OfficeTel,
                    a.MobileTel,
                    a.ContactType
                }).ToList();


                var sb = new StringBuilder();

                // The supplier name is HTML-encoded for the title. The table is opened here
                // whether or not any rows follow, and it is closed after the loop.
                sb.Append("<div class='supplierTitle'>" + HttpUtility.HtmlEncode(supplier.Name) + "</div>");
                sb.Append("<table class='genericTableRow' width='100%' cellspacing='0' cellpadding='0'>");

                if (contacts != null)
                {
                    int i = 0;

                    // The header and all rows are written only when the first contact has some
                    // content. Fields are compared with the empty string, so a null name or phone
                    // counts as content. A first contact with every text field "" and no contact
                    // type suppresses the whole body, even when later contacts have data.
                    if (contacts.Count > 0 && (contacts[0].FirstName != "" || contacts[0].Surname != "" ||
                                               contacts[0].Email != "" || contacts[0].OfficeTel != "" ||
                                               contacts[0].MobileTel != "" ||
                                               contacts[0].ContactType != null))
                    {
                        sb.Append(
                            @"<thead><tr><td class='fontBold'>First Name</td><td class='fontBold'>Surname</td><td class='fontBold'>Email</td><td class='fontBold'>Office Tel</td><td class='fontBold'>Mobile Tel</td><td class='fontBold'>Contact Type</td></tr></thead><tbody>");

                        for (i = 0; i < contacts.Count; i++)
                        {
                            sb.Append("<tr><td>" + HttpUtility.HtmlEncode(contacts[i].FirstName) + "</td>");
                            sb.Append("<td>" + HttpUtility.HtmlEncode(contacts[i].Surname) + "</td>");

                            // A non-empty email becomes an icon link whose click passes the
                            // address to Email.Show. The address is JavaScript-encoded for the
                            // script string and then attribute-encoded for the onclick attribute.
                            // A null email differs from "" and so also takes this branch.
                            if (contacts[i].Email != "")
                            {
                                sb.Append("<td><a href=\"#\" onclick=\"javascript:Email.Show('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(contacts[i].Email)) +
                                          "')\"><img src='/Images/misc/iconset/phone_add.png' border='0' /></a></td>");
                            }
                            else
                            {
                                sb.Append("<td></td>");
                            }

                            sb.Append("<td>" + HttpUtility.HtmlEncode(contacts[i].OfficeTel) + "</td>");
                            sb.Append("<td>" + HttpUtility.HtmlEncode(contacts[i].MobileTel) + "</td>");

                            // ContactType is a related entity whose Description fills the last
                            // cell. Without one, a blank cell keeps the row at six columns.
                            if (contacts[i].ContactType != null)
                            {
                                sb.Append("<td>" + HttpUtility.HtmlEncode(contacts[i].ContactType.Description) + "</td></tr>");
                            }
                            else
                            {
                                sb.Append("<td> </td></tr>");
                            }
                        }
                    }
                }

                // The footer link opens the supplier page in a new tab, keyed by the supplier's
                // numeric Id.
                sb.Append("</tbody></table><div class='supplierFooter'>" + "<a target='_blank' href=\"/Administration/Lookups/Suppliers/ViewSupplier.aspx?id=" + supplier.Id.ToString() + "\">" + "View Supplier" + "</a></div>");
                result = sb.ToString();
            }

            return result;
        }

        /// <summary>
        /// Returns null when no live quote has this number. The table has five columns:
        /// description, unit, waste type, quantity and price.
        /// </summary>
        public static string GetQuoteDetails(int quoteNumber, ZalroniaDataContext dc)
        {
            string result = null;

            var quote = dc.Quotes.Where(a => a.Deleted == false && a.QuoteNumber == quoteNumber).FirstOrDefault();

            if (quote != null)
            {
                var sb = new StringBuilder();

                sb.Append("<div class='quotePop'>");

                sb.Append("<div class='quoteTitle'>" + "Quote " + quote.QuoteNumber.ToString() + "</div>");
                sb.Append("<table class='genericTableRow' width='100%' cellspacing='0' cellpadding='0'>");
                sb.Append("<thead><tr><td class='fontBold'>Decription</td><td class='fontBold'>Unit</td><td class='fontBold'>Waste Type</td><td class='fontBold'>Quantity</td><td class='fontBold'>Price</td></tr></thead><tbody>");

                // Only non-deleted items are counted, and when there are none a single placeholder
                // row is written.
                if (quote.QuoteItems.Count(a => a.Deleted == false) < 1)
                {
                    sb.Append("<tr><td>No items</td><td></td><td></td><td></td></tr>");
                }
                else
                {
                    // Left-joins each item to the product named by WasteTypeProductId, keeping
                    // items with no waste type (wasteType is then null). Deleted items and items
                    // without a Product are dropped. Rows sort by the product's QuoteOrder, then
                    // the waste type's QuoteOrder, then OrderingNumber, then Id, with every
                    // missing value sorting as -1. Example: two items whose products both have
                    // QuoteOrder 2, one with a waste type of QuoteOrder 5 and one with none, list
                    // the one without first (-1 before 5).
                    var quoteItems = quote.QuoteItems.GroupJoin(dc.Products, a => a.WasteTypeProductId, wt => (int?)wt.Id,
                        (a, wt1) => new
                        {
                            a,
                            wt1 = wt1.DefaultIfEmpty()
                        }).SelectMany(a => a.wt1, (a, wasteType) => new
                        {
                            a = a.a,
                            wasteType
                        }).Where(a => a.a.Deleted == false && a.a.Product != null)
                        .OrderBy(a => a.a.Product.QuoteOrder ?? -1).ThenBy(a => a.wasteType == null ? -1 : (a.wasteType.QuoteOrder ?? -1)).ThenBy(a => a.a.OrderingNumber ?? -1).ThenBy(a => a.a.Id).Select(a => a.a).ToList();

                    foreach (var quoteItem in quoteItems)
                    {
                        sb.Append("<tr><td>" + HttpUtility.HtmlEncode(quoteItem.Product != null ? quoteItem.Product.Description : "") + "</td>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(quoteItem.UnitOfSale != null ? quoteItem.UnitOfSale.Code : "") + "</td>");
                        // The waste type text is looked up by id through ProductHelper, not taken
                        // from the joined record.
                        sb.Append("<td>" + HttpUtility.HtmlEncode(ProductHelper.GetProductDescriptionFromId(quoteItem.WasteTypeProductId, dc)) + "</td>");
                        sb.Append("<td>" + quoteItem.Quantity.ToString() + "</td>");
                        // Price uses the current culture's {0:C} currency format, while quantity
                        // uses plain ToString.
                        sb.Append("<td>" + string.Format("{0:C}", quoteItem.ProductPrice) + "</td></tr>");
                    }
                }

                sb.Append("</tbody></table></div>");
                result = sb.ToString();
            }


            return result;
        }


        /// <summary>
        /// Lists the product description of each item on a live material order found by OrderNo,
        /// inside a fixed 200px-wide popup. Returns null if no order matches.
        /// </summary>
        public static string GetRecurrenceProductDetailsForMaterialOrder(long MaterialOrderNo, ZalroniaDataContext dc)
        {
            string result = null;
            
            var materialOrder = dc.MaterialOrders.Where(a => a.Deleted == false && a.OrderNo == MaterialOrderNo).FirstOrDefault();

            if (materialOrder != null)
            {
                var sb = new StringBuilder();

                sb.Append(
                    @"<div class='materialMultiProductPop' style='width:200px;'>");

                sb.Append("<div class='materialMultiProductTitle'>" + "Order " + materialOrder.OrderNo.ToString() + "</div>");
                sb.Append(@"<table class='genericTableRow' width='100%' cellspacing='0' cellpadding='0'>");
                sb.Append(
                    @"<thead><tr><td class='fontBold'>Product</td></tr></thead><tbody>");

                // Both the count and the loop cover every entry in MaterialOrderItems, with no
                // Deleted filter on items. An item without a Product gives an empty cell.
                if (materialOrder.MaterialOrderItems.Count < 1)
                    sb.Append("<tr><td>No items</td></tr>");
                else
                {
                    foreach (var materialOrderItem in materialOrder.MaterialOrderItems)
                    {
                        sb.Append("<tr><td>" + HttpUtility.HtmlEncode(materialOrderItem.Product != null ? materialOrderItem.Product.Description : "") + "</td>");
                    }
                }

                sb.Append("</tbody></table></div>");
                result = sb.ToString();
            }

            return result;
        }

        /// <summary>
        /// Returns null when no live vehicle has this registration. Otherwise it builds a
        /// two-column label and value table in three sections: mobile activation, outbound queue
        /// and inbound last-seen time. Blank rows act as spacers.
        /// </summary>
        public static string GetMobileDetails(string vehicleReg, string scheduleDate, ZalroniaDataContext dc)
        {
            string result = null;

            var vehicle = dc.Vehicles.Where(a => a.Deleted == false && a.Registration == vehicleReg).FirstOrDefault();

            if (vehicle != null)
            {
                var vhs = vehicle.VehicleSchedules.Where(s => s.Date == scheduleDate.ToNullDateTime()).FirstOrDefault();

                var sb = new StringBuilder();

                sb.Append(
                    @"<div class='mobilePop' style='padding:10px;'>");
                sb.Append(
                    @"<div class='mobileTitle' style='font-size:15px'><b>" + "Mobile Status for Vehicle " + HttpUtility.HtmlEncode(vehicle.Registration) + "</b></div>");
                sb.Append(
                    @"<div>");
                sb.Append(
                    @"<table width:100%' cellspacing='0' cellpadding='0'>");
                sb.Append(
                    @"<tr><td>&nbsp;</td></tr>");
                sb.Append(
                    @"<tr><td><b>Mobile Option Activated</b></td>");
                // An activated vehicle gets a green check plus its last handheld login and last
                // completed vehicle check. Otherwise only a red cross closes the row. Dates use
                // the current culture's DateTime.ToString, and a missing value leaves the cell
                // empty.
                if (vehicle.IsMobile)
                { 
                    sb.Append(
                       @"<td><i class='fa fa-check' style='font-size: 22px;color: green'></i></td>");
                    sb.Append(
                       @"</tr>"
                       );
                    sb.Append(
                       @"<tr><td>&nbsp;</td></tr>");
                    sb.Append(
                       @"<tr><td style='padding-left:10px;'>" + "Last Login" + "</td>" + "<td>" + (vehicle.HandheldLastLogin.HasValue ? vehicle.HandheldLastLogin.Value.ToString() : "") + "</td></tr>"
                       );
                    sb.Append(
                       @"<tr><td>&nbsp;</td></tr>");
                    sb.Append(
                       @"<tr><td style='padding-left:10px;'>" + "Last Vehicle Check" + "</td>" + "<td>" + (vehicle.HandheldLastVehicleCheckComplete.HasValue ? vehicle.HandheldLastVehicleCheckComplete.Value.ToString() : "") + "</td></tr>"
                       );

                }
                else
                    sb.Append(
                       @"<td><i class='fa fa-times' style='font-size: 22px;color: red'></i></td></tr>");

                sb.Append(
                    @"<tr><td>&nbsp;</td></tr>");
                sb.Append(
                    @"<tr><td>&nbsp;</td></tr>");
                sb.Append(
                    @"<tr><td><b>Outbound Connectivity</b></td>");
                sb.Append(
                       @"</tr>");
                sb.Append(
                   @"<tr><td>&nbsp;</td></tr>");
                sb.Append(
                   @"<tr><td style='padding-left:10px;'>" + "Oldest Queued Message" + "</td>" + "<td>" + (vehicle.OldestQueuedMessageDateTime.HasValue ? vehicle.OldestQueuedMessageDateTime.Value.ToString() : "") + "</td></tr>"
                   );
                sb.Append(
                   @"<tr><td>&nbsp;</td></tr>");
                // The queue count and the oldest queued message time are left blank when the
                // vehicle holds no value.
                sb.Append(
                   @"<tr><td style='padding-left:10px;'>" + "Queue Count" + "</td>" + "<td>" + (vehicle.QueuedOutboundMessageCount.HasValue ? vehicle.QueuedOutboundMessageCount.Value.ToString() : "") + "</td></tr>"
                   );
                sb.Append(
                   @"<tr><td>&nbsp;</td></tr>");
                sb.Append(
                  @"<tr><td>&nbsp;</td></tr>");
                sb.Append(
                   @"<tr><td><b>Inbound Connectivity</b></td>");
                sb.Append(
                       @"</tr>");
                sb.Append(
                   @"<tr><td>&nbsp;</td></tr>");
                // Unlike the other timestamps, a missing last-seen time shows an italic Unknown
                // instead of an empty cell.
                sb.Append(
                   @"<tr><td style='padding-left:10px;'>" + "Last Seen" + "</td>" + "<td>" + (vehicle.HBMQBridgeRequestTimestamp.HasValue ? vehicle.HBMQBridgeRequestTimestamp.Value.ToString() : "<div style='font-style:italic'>" + "Unknown" + "</div>") + "</td></tr>"
                   );
                // The driver message link appears only when the vehicle has a non-blank mobile
                // number.
                if (!string.IsNullOrWhiteSpace(vehicle.MobileNumber))
                {
                    sb.Append(
                       @"<tr><td>&nbsp;</td></tr>");
                    // The number is JavaScript-encoded and then attribute-encoded because it sits
                    // in a script string inside the href. The &quot; entities supply that string's
                    // quotes.
                    sb.Append(
                       @"<tr><td>" + "Message Driver" + "</td>" + "<td><a href='javascript:LoadSMSDialogue(&quot;" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(vehicle.MobileNumber)) + "&quot;);'><i class='fa fa-comment' style='font-size: 22px;color: green'></i></a></td></tr>"
                       );

                }
                sb.Append(
                 @"</table>"
                 );
                sb.Append(
                   @"</div></div>"
                   );


                result = sb.ToString();
            }

            return result;
        }
    }
}
