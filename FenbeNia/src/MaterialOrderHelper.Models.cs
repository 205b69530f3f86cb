/*
 * Holds the data-carrying nested types for material orders, along with static helpers that read
 * orders and order items through the ZalroniaDataContext passed in. Each helper looks up an order
 * or item by id or by key fields. When nothing matches, it returns an empty result: a default
 * ReportFileParams, an empty list, an empty string or null. GetOrderDetailsString renders one
 * order and its items as an HTML fragment. GetBasicOrderItemDataByAddress returns one page of live
 * items for an address, together with the total count. ClearOrderItemPrice is the one helper that
 * writes, and it submits its change straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialOrderHelper
    {
        /// <summary>
        /// Carries the values for creating or updating an order. Many fields that hold numbers or
        /// dates, such as OrderSpend, DefaultLoadSize, Date and Time, are typed as strings here.
        /// Whatever reads this object has to convert them.
        /// </summary>
        public class NewOrderParameters
        {
            /// <summary>
            /// Builds the three address objects at construction, so they are non-null on a new
            /// instance. A caller can still assign null to them later through the public setters.
            /// </summary>
            public NewOrderParameters()
            {

                OrderAddressDetail = new AddressHelper.AddressParams();
                OutletAddressDetail = new AddressHelper.AddressParams();
                BillingAddressDetail = new AddressHelper.AddressParams();
            }

            /// <summary>
            /// Both ids are nullable, so a fresh instance carries no order id until one is
            /// assigned.
            /// </summary>
            public long? OrderId { get; set; }
            public long? OldOrderId { get; set; }
            public string RecurrenceAutoScheduleVehicle { get; set; }
            public string AccountNo { get; set; }
            public string AccountNoNew { get; set; }
            public bool CashSale { get; set; }
            public string Status { get; set; }
            public bool Pinned { get; set; }
            public string CustomerOrderNo { get; set; }
            public string CustomerOrderNoExpires { get; set; }
            public string CustOrderNoExpiresJobCount { get; set; }
            public bool TTBC { get; set; }
            public bool MoneyOutstanding { get; set; }
            public bool Flagged { get; set; }
            public bool SplitJobsInGrouping { get; set; }

            /// <summary>
            /// OrderSpend and DefaultLoadSize are text here, while OrderDetailsOut types
            /// DefaultLoadSize as int?.
            /// </summary>
            public string OrderSpend { get; set; }
            public string DefaultLoadSize { get; set; }

            public bool HaulageDirection { get; set; }
            public string HaulageCode { get; set; }

            public string OrderedBy { get; set; }
            public string OrderedBySurname { get; set; }
            public string OrderedByTel { get; set; }
            public string OrderedByEmail { get; set; }
            public bool OrderedByEmailSend { get; set; }
            public bool OrderedBySMSSend { get; set; }

            public string OrderedByContactType { get; set; }
            public int? HiddenOrderedById { get; set; }
            public string AddressContactType { get; set; }

            /// <summary>
            /// The constructor does not create these contact preference objects, so they stay null
            /// until someone sets them.
            /// </summary>
            public ContactHelper.ContactPreferences OrderedByCP { get; set; }
            public ContactHelper.ContactPreferences SiteContactByCP { get; set; }

            public int? ContactId { get; set; }
            public string ContactName { get; set; }
            public string ContactSurname { get; set; }
            public string ContactTel { get; set; }
            public string ContactEmail { get; set; }
            public bool ContactEmailSend { get; set; }
            public bool ContactSMSSend { get; set; }

            /// <summary>
            /// Date, Time and Expires are held as text rather than DateTime values.
            /// </summary>
            public string Date { get; set; }
            public string Time { get; set; }
            public string Expires { get; set; }
            public string Reference1 { get; set; }
            public string ExtRef1 { get; set; }
            public string ExtRef2 { get; set; }
            public string ExtRef3 { get; set; }

            public string TransactionCutOffTime { get; set; }
            public string Notes { get; set; }
            public string NotesPrivate { get; set; }
            public string ShortNotes { get; set; }

            public string Analysis1 { get; set; }
            public string Analysis2 { get; set; }
            public string Analysis3 { get; set; }

            public string Source { get; set; }
            public string Rep { get; set; }
            public string Questionnaire { get; set; }
            public string ThirdPartyContractNo { get; set; }

            public bool ShowWBLoadingNotesTotals { get; set; }
            public bool AlternativeCreateAsPrimaryAddress { get; set; }

            /// <summary>
            /// The constructor gives each of these three properties its own new, empty
            /// AddressParams.
            /// </summary>
            public AddressHelper.AddressParams OrderAddressDetail { get; set; }
            public AddressHelper.AddressParams OutletAddressDetail { get; set; }
            public AddressHelper.AddressParams BillingAddressDetail { get; set; }

            public bool EnableOrderSpend { get; set; }

            public string GeocodeUrl { get; set; }
            public string SearchCountry { get; set; }
            public GeocodeType GeocodeType { get; set; }
            public string GeocodeKey { get; set; }

            public bool SaveSurnameSeperately { get; set; }
            public bool ContactTypeRequired { get; set; }
            public bool AddOrderedByToContacts { get; set; }

            public bool WebPortalEnabled { get; set; }
            public int? UserCompanyId { get; set; }

            public bool RetrieveCompanyViaOutletForMaterial { get; set; }

            public string LicenceNumber { get; set; }
        }

        /// <summary>
        /// Pairs a MaterialOrder with a Geocode string. Nothing in this class sets either value.
        /// </summary>
        public class CreateUpdateOrderResult
        {
            public MaterialOrder Order { get; set; }
            public string Geocode { get; set; }
        }


        /// <summary>
        /// Holds the key fields that FindMaterialOrderItem compares against. OutletId and HaulierId
        /// are nullable, and ProductPriceBuyOrSell is compared as a single char.
        /// </summary>
        public class FindMaterialOrderItemParams
        {
            public long MaterialOrderId { get; set; }
            public int ProductId { get; set; }
            public int UnitOfSaleId { get; set; }
            public int? OutletId { get; set; }
            public int? HaulierId { get; set; }
            public char ProductPriceBuyOrSell { get; set; }
        }

        /// <summary>
        /// Looks up a non-deleted order and reads its company through the order's Account. The
        /// method always returns a new ReportFileParams. CompanyId and CompanyCode stay at their
        /// defaults when the order is missing or deleted, or when it has no account or no account
        /// company.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForMaterialOrder(long orderId, ZalroniaDataContext dc)
        {
            ReportFileParams returnParams = new ReportFileParams();

            var order = dc.MaterialOrders.Where(a => a.Id == orderId && a.Deleted == false).FirstOrDefault();

            // Each link in the chain is checked before it is used, so a partial chain leaves the
            // result empty instead of throwing.
            if (order != null && order.Account != null && order.Account.Company != null)
            {
                returnParams.CompanyId = order.Account.Company.Id;
                returnParams.CompanyCode = order.Account.Company.CompanyCode;
            }

            return returnParams;
        }

        /// <summary>
        /// Like GetCompanyCodeForMaterialOrder, except that the company comes from the order's
        /// Outlet rather than its Account. This method fills CompanyCode and the outlet code, but
        /// not CompanyId.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForOrder(long orderId, ZalroniaDataContext dc)
        {
            ReportFileParams returnParams = new ReportFileParams();

            var order = dc.MaterialOrders.Where(a => a.Deleted == false && a.Id == orderId).FirstOrDefault();
            if (order != null && order.Outlet != null && order.Outlet.Company != null)
            {
                // CompanyId is left unset here, so callers get only the codes from this lookup.
                returnParams.CompanyCode = order.Outlet.Company.CompanyCode;
                returnParams.Outlet = order.Outlet.Code;
            }

            return returnParams;
        }

        /// <summary>
        /// Clears Price and PriceLevel on one item. The lookup has no Deleted filter, so deleted
        /// items are cleared too. An unknown id changes nothing and submits nothing.
        /// </summary>
        public static void ClearOrderItemPrice(long itemId, ZalroniaDataContext dc)
        {
            var moi = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == itemId);
            if (moi != null)
            {
                moi.Price = null;
                moi.PriceLevel = null;
                // SubmitChanges writes every pending change tracked by this context, not only the
                // two fields set just above.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns either zero or two points. When there are two, the first is the outlet's
        /// location and the second is the order's delivery postcode.
        /// </summary>
        public static List<MapHelper.LocationResult> GetOrderRoute(long orderItemId, ZalroniaDataContext dc)
        {
            List<MapHelper.LocationResult> route = new List<MapHelper.LocationResult>();
            // The item must have an outlet and a delivery postcode that is not the empty string.
            // Otherwise the method returns an empty list.
            var moi = dc.MaterialOrderItems.Where(a => a.Id == orderItemId && a.Outlet != null && a.MaterialOrder.DeliveryAddressPostcode != "").FirstOrDefault();

            if (moi != null)
            {
                // Resolves the outlet's location from its code, reading the "mapSearchString"
                // setting on every call.
                var locOutlet = OutletHelper.GetOutletLocationFromCode(moi.Outlet.Code, SettingsHelper.LoadSetting("mapSearchString", dc), dc);
                route.Add(locOutlet);

                // The second point holds only a postcode, with no coordinates.
                var locAddress = new MapHelper.LocationResult() { Postcode = moi.MaterialOrder.DeliveryAddressPostcode };
                route.Add(locAddress);
            }
            return route;
        }

        /// <summary>
        /// Builds an HTML fragment with three blocks: a left table with order links and fields, a
        /// right table of action links, and a scrollable table of items. Unlike the company
        /// lookups, the order lookup has no Deleted filter. When no order has this id, the result
        /// is an empty string.
        /// </summary>
        public static string GetOrderDetailsString(long id, ResourceManager globalRes, bool viewPricesInAccountAddressOrders, ZalroniaDataContext dc)
        {
            var sb = new StringBuilder();

            var order = dc.MaterialOrders.FirstOrDefault(a => a.Id == id);
            if (order != null)
            {
                sb.AppendLine("<div class='tbLeft' style='width:60%;'>");
                sb.AppendLine("<table class='genericTable full-width'>");
                // Text taken from the record goes through HtmlEncode before it is inserted into
                // the markup.
                sb.AppendLine(string.Format("<tr><td>Order No</td><td><a href='/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId={0}' target='_blank'>{1}</a></td></tr>", order.Id, HttpUtility.HtmlEncode(order.OrderNo)));
                // A missing account shows as an empty link text.
                sb.AppendLine(string.Format("<tr><td>Account</td><td><a href='/Customers/Accounts/AccountDetails.aspx?accountId={0}' target='_blank'>{1}</a></td></tr>", order.AccountId, HttpUtility.HtmlEncode(order.Account != null ? order.Account.Name : "")));
                sb.AppendLine(string.Format("<tr><td>Address</td><td><a href='/Customers/Addresses/AddressDetails.aspx?AddressId={0}' target='_blank'>{1}</a></td></tr>", order.AddressId, HttpUtility.HtmlEncode(order.DeliveryAddressName)));
                sb.AppendLine(string.Format("<tr><td>Cust Order No</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(order.CustOrderNo)));
                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");
                sb.AppendLine("</table>");
                sb.AppendLine("</div>");
                sb.AppendLine("<div class='tbRight' style='width:40%;'>");
                sb.AppendLine("<table class='genericTable full-width'>");
                sb.AppendLine(string.Format("<tr><td class='align-right'><a href='/Modules/Material/CreateDispatch.aspx?orderId={0}' target='_blank'>Create Dispatch<a/></td></tr>", order.Id));
                sb.AppendLine(string.Format("<tr><td class='align-right'><a href='/Modules/Material/MaterialHistory.aspx?orderId={0}' title='View material order job history' target='_blank'>View History<a/></td></tr>", order.Id));
                sb.AppendLine("</table>");
                sb.AppendLine("</div>");
                sb.AppendLine("<div class='full-width' style='max-height:220px; overflow-y:auto;'>");
                sb.AppendLine("<table class='genericTableRow full-width'>");
                // Opens the header row and writes the first three columns. The row is left open so
                // the two price columns can be added when viewPricesInAccountAddressOrders is
                // true. The next append then closes the row.
                sb.AppendLine("<tr>" + 
                                    "<th style='text-align:left'>Product</th>" +
                                    "<th style='text-align:left'>Unit</th>" +
                                    "<th style='text-align:left'>Outlet</th>");
                // The same flag controls the matching price cells in each item row, so headers and
                // cells stay aligned.
                if (viewPricesInAccountAddressOrders)
                { 
                    sb.AppendLine(
                                    "<th class='align-right'>PPU</th>" +
                                    "<th class='align-right'>Total</th>");
                }
                sb.AppendLine(
                                    "<th class='align-center' style='width:120px'>Ordered Qty</th>" +
                                    "<th class='align-center' style='width:120px'>Dispatched Qty</th>" +
                                    "<th class='align-center' style='width:120px'>Dispatched Loads</th>" +
                                    "<th class='align-center' style='width:120px'>Completed Qty</th>" +
                                    "<th class='align-center' style='width:120px'>Completed Loads</th>" +
                                    "<th class='align-center'>Buy / Sell</th></tr>");
                // Hidden and deleted items are skipped. Sorting is by Order, with null treated as
                // -1, so items without an Order come ahead of any with Order 0 or more. Ties are
                // broken by Status, then by product code, where a missing product counts as an
                // empty code.
                foreach (var item in order.MaterialOrderItems.Where(moi => moi.Deleted == false && moi.Hidden == false)
                                                             .OrderBy(moi => moi.Order ?? -1)
                                                             .ThenBy(moi => moi.Status)
                                                             .ThenBy(moi => moi.Product != null ? moi.Product.Code : ""))
                {
                    sb.AppendLine(string.Format("<tr><td>{0}</td>" + 
                                                    "<td>{1}</td>" +
                                                    "<td>{2}</td>",
                                                    HttpUtility.HtmlEncode(item.Product != null ? item.Product.Code : ""),
                                                    HttpUtility.HtmlEncode(item.UnitOfSale != null ? item.UnitOfSale.Code : ""),
                                                    HttpUtility.HtmlEncode(item.Outlet != null ? item.Outlet.Code : "")));

                    if (viewPricesInAccountAddressOrders)
                    {
                        // The C format uses the current culture's currency pattern. A null
                        // UnitPrice or Total prints as empty text.
                        sb.AppendLine(string.Format("<td class='align-right'>{0:C}</td>" +
                                                        "<td class='align-right'>{1:C}</td>",
                                                            item.UnitPrice, item.Total));

                    }
                                // Only job items whose job is not deleted are counted. Dispatched
                                // uses Active jobs and sums Qty. Completed uses Complete jobs and
                                // sums QtyRecorded. For example, two active jobs with Qty 10 and 8
                                // show Dispatched Qty 18 and Dispatched Loads 2.
                                sb.AppendLine(string.Format("<td class='align-center'>{0}</td>" +
                                   "<td class='align-center'>{1}</td>" +
                                   "<td class='align-center'>{2}</td>" +
                                   "<td class='align-center'>{3}</td>" +
                                   "<td class='align-center'>{4}</td>" +
                                   "<td class='align-center'>{5}</td></tr>",
                      item.QtyReqd,
                      item.MaterialJobItems.Where(t => t.MaterialJob.Status == (int)JobStatusType.Active && t.MaterialJob.Deleted == false).Sum(t => t.Qty),
                      item.MaterialJobItems.Count(t => t.MaterialJob.Deleted == false && t.MaterialJob.Status == (int)JobStatusType.Active),
                      item.MaterialJobItems.Where(t => t.MaterialJob.Status == (int)JobStatusType.Complete && t.MaterialJob.Deleted == false).Sum(t => t.QtyRecorded),
                      item.MaterialJobItems.Count(t => t.MaterialJob.Deleted == false && t.MaterialJob.Status == (int)JobStatusType.Complete),
                      item.ProductPriceBuyOrSell));

                }
                // Closes the item table and its scroll container, then adds a div with clear:both
                // so that later content starts on a new line.
                sb.AppendLine("</table></div><div style='clear:both;'></div>");
            }

            return sb.ToString();
        }



        /// <summary>
        /// One page of rows plus the total row count across all pages. Marked Serializable for
        /// serializers that honour the attribute.
        /// </summary>
        [Serializable]
        public class DataList
        {
            public int Count { get; set; }
            public List<BasicOrderItem> Data { get; set; }
        }

        /// <summary>
        /// A flat row projected from an order item. MaxPrice and MinPrice have internal setters,
        /// and GetBasicOrderItemDataByAddress leaves them null.
        /// </summary>
        public class BasicOrderItem
        {
            public long? Id { get; set; }
            public long? OrderNo { get; set; }
            public string ProductCode { get; set; }
            public string UnitCode { get; set; }
            public string OutletCode { get; set; }
            public string HaulierCode { get; set; }
            public string CustOrderNo { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? HaulSellUnit { get; set; }
            public decimal? MaxPrice { get; internal set; }
            public decimal? MinPrice { get; internal set; }
        }

        /// <summary>
        /// Selects non-deleted, live items on live orders for the address, limited to items with a
        /// non-deleted product. The method then returns the total count and one page of flattened
        /// rows.
        /// </summary>
        public static DataList GetBasicOrderItemDataByAddress(int? addressId, int? currentPage, int? itemsPerPage, ZalroniaDataContext dc)
        {

            DataList retVal = new DataList();

            // This is a composed IQueryable and is not executed here. It runs twice: once for
            // Count and once for the page query.
            IQueryable<MaterialOrderItem> filteredOrderItems = dc.MaterialOrderItems
                                                  .Where(x => x.MaterialOrder.AddressId == addressId && 
                                                              x.Deleted == false && 
                                                              x.MaterialOrder.Status == (int)Zalronia.Core.Modules.Material.OrderStatusType.Live &&
                                                              x.Status == (int)Zalronia.Core.Modules.Material.OrderItemStatusType.Live &&
                                                              x.ProductId.HasValue &&
                                                              x.Product.Deleted == false);                                                  

            // Count is taken before paging, so it holds the full match total even when the page is
            // empty.
            retVal.Count = filteredOrderItems.Count();

            // currentPage is zero-based. For example, page 2 with 25 per page skips 50 rows and
            // takes 25. A null itemsPerPage makes Take(0), which returns an empty Data list while
            // Count still holds the full total. The rows are sorted by Id, descending, before
            // Skip and Take, so each page holds a fixed set of rows.
            retVal.Data = filteredOrderItems.OrderByDescending(x => x.Id).Skip((currentPage ?? 0) * (itemsPerPage ?? 0))
                .Take(itemsPerPage ?? 0)
                .Select(x => new BasicOrderItem()
                {
                    Id = x.Id,
                    OrderNo = x.MaterialOrder.OrderNo,
                    ProductCode = x.ProductId.HasValue ? x.Product.Code : "",
                    UnitCode = x.UnitId.HasValue ? x.UnitOfSale.Code : "",
                    OutletCode = x.OutletId.HasValue ? x.Outlet.Code : "",
                    HaulierCode = x.HaulierId.HasValue ? x.Supplier.Code : "",
                    CustOrderNo = x.CustomerOrderNo,
                    Quantity = x.QtyReqd,
                    ProductPrice = x.ProductPrice,
                    HaulSellUnit = x.HaulierUnitSell
                }).OrderByDescending(x => x.Id).ToList();

            return retVal;
        }

        /// <summary>
        /// Returns the first live, non-deleted, non-hidden item on the order that matches product,
        /// unit and buy/sell flag. An item with no outlet or no haulier passes that test whatever
        /// the parameter holds. An item that has one passes only when it equals the parameter. For
        /// example, with OutletId 5, items with outlet null or 5 match but not 7. There is no
        /// ordering, so which of several matches comes back is not fixed. The result is null when
        /// nothing matches.
        /// </summary>
        public static MaterialOrderItem FindMaterialOrderItem(FindMaterialOrderItemParams param, ZalroniaDataContext dc)
        {
            return dc.MaterialOrderItems.FirstOrDefault(a => a.Deleted == false
                                                             && a.Hidden == false
                                                             && a.MaterialOrderId == param.MaterialOrderId
                                                             && a.ProductId == param.ProductId
                                                             && a.UnitId == param.UnitOfSaleId
                                                             && (a.OutletId.HasValue ? a.OutletId == param.OutletId : a.OutletId == null)
                                                             && (a.HaulierId.HasValue ? a.HaulierId == param.HaulierId : a.HaulierId == null)
                                                             && a.ProductPriceBuyOrSell == param.ProductPriceBuyOrSell
                                                             && a.Status == (int)Zalronia.Core.Modules.Material.OrderItemStatusType.Live);
        }

        /// <summary>
        /// Output shape for one order and its items. The constructor sets OrderItems to an empty
        /// list, so it is non-null on a new instance.
        /// </summary>
        public class OrderDetailsOut
        {
            public OrderDetailsOut()
            {
                OrderItems = new List<OrderItemOut>();
            }

            public long Id { get; set; }
            public string OrderNo { get; set; }
            public string Date { get; set; }
            public string OrderedByName { get; set; }
            public string OrderedByTel { get; set; }
            public string OrderedByEmail { get; set; }
            public string SiteContactName { get; set; }
            public string SiteContactTel { get; set; }
            public string SiteContactEmail { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressFull { get; set; }
            public int? DefaultLoadSize { get; set; }
            public string Status { get; set; }
            public string AddressType { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public string SICCode { get; set; }
            public string Ref { get; set; }
            public string CustomerOrderNo { get; set; }
            public string LastJobTicketNo { get; set; }
            public DateTime? LastJobDateTaken { get; set; }
            public List<OrderItemOut> OrderItems { get; set; }
        }

        /// <summary>
        /// Per-item output row holding quantities and money amounts. All quantity and amount fields
        /// are nullable.
        /// </summary>
        public class OrderItemOut
        {
            public long Id { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string Outlet { get; set; }
            public string Status { get; set; }
            public string CustomerOrderNo { get; set; }
            public decimal? QuantityOrdered { get; set; }
            public decimal? QuantityDispatched { get; set; }
            public decimal? QuantityCompleted { get; set; }
            public decimal? PPU { get; set; }
            public decimal? Net { get; set; }
            public decimal? Vat { get; set; }
            public decimal? Total { get; set; }
        }

        /// <summary>
        /// Account, address and zone header for a set of status rows. Items is not initialised here
        /// and stays null until assigned.
        /// </summary>
        public class OrderStatus
        {
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressLine4 { get; set; }
            public string Postcode { get; set; }
            public string ZoneCode { get; set; }
            public string ZoneName { get; set; }
            public int? Miles { get; set; }
            public List<OrderStatusItem> Items { get; set; }
        }

        /// <summary>
        /// Per-item totals, both for a date and overall. TotalScheduledForDate and TotalScheduled
        /// are non-nullable, so they default to 0, while the other totals default to null.
        /// </summary>
        public class OrderStatusItem
        {
            public long Id { get; set; }
            public string OrderNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string OutletCode { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string Pen { get; set; }
            public string TimeLoading { get; set; }
            public string TimeReqd { get; set; }
            public decimal? QtyReqd { get; set; }
            public decimal? TotalOrderedForDate { get; set; }
            public decimal TotalScheduledForDate { get; set; }
            public decimal? TotalCompletedForDate { get; set; }
            public decimal? TotalOutstandingForDate { get; set; }
            public decimal? TotalOrdered { get; set; }
            public decimal TotalScheduled { get; set; }
            public decimal? TotalCompleted { get; set; }
            public decimal? TotalOutstanding { get; set; }
            public decimal? TotalCompletedForDateMobile { get; set; }
        }

        /// <summary>
        /// Holds the inputs for pricing one order item, along with the Output that receives the
        /// results. HaulUnitCost is the one non-nullable amount and defaults to 0. MinPrice and
        /// MaxPrice can be set only from inside the assembly.
        /// </summary>
        public class OrderItemCalculation
        {
            public decimal? Qty { get; set; }
            public decimal? ProductPrice { get; set; }
            public int? HualierId { get; set; }
            public decimal? HaulCost { get; set; }
            public char? HaulCostUnit { get; set; }
            public decimal HaulUnitCost { get; set; }
            public decimal? HaulSell { get; set; }
            public char? haulSellUnit { get; set; }
            public decimal? haulUnitSell { get; set; }
            public int? VatCodeId { get; set; }
            public int? TaxCodeId { get; set; }
            public decimal? DiscountPercent { get; set; }
            public decimal? DiscountAmount { get; set; }
            public decimal? SupplierProductPrice { get; set; }
            public decimal? SupplierHaulBuy { get; set; }
            public decimal? SupplierHaulSell { get; set; }
            public decimal? SupplierSell { get; set; }
            public decimal? MinPrice { get; internal set; }
            public decimal? MaxPrice { get; internal set; }
            public OrderItemOutput Output { get; set; }

            /// <summary>
            /// Creates Output at construction, so calculation code can write results into it
            /// without a null check.
            /// </summary>
            public OrderItemCalculation()
            {
               Output = new OrderItemOutput();
            }
        }

        /// <summary>
        /// Result amounts for one item. Every field is nullable, so any value not filled in stays
        /// null rather than 0.
        /// </summary>
        public class OrderItemOutput
        {
            public decimal? UnitPrice { get; set; }
            public decimal? SubTotal { get; set; }
            public decimal? Nett { get; set; }
            public decimal? Tax { get; set; }
            public decimal? Vatt { get; set; }
            public decimal? VatRate { get; set; }
            public decimal? Gross { get; set; }
        }
    }
}
