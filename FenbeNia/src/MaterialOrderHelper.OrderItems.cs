/*
 * Fills order templates, converts status codes to and from ids, looks up an order's zone, and
 * creates or updates a single material order item. SubstituteMaterialOrderFields reads the order,
 * its first product item, a user setting and the company details, then swaps @-prefixed tokens in
 * a string. CreateUpdateOrderItem loads or builds the item and copies its many form values onto
 * it. On updates it logs each tracked field's old and new values before overwriting them. It then
 * saves, may clear the rebate-hidden flag on a linked parent or child item, and may push the item
 * to the web portal.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules;
using FenbeNia.External.WebPortal;
using FenbeNia.Prices;
using Zalronia.Core.Modules.Material;
using Zalronia.DataBase;

namespace FenbeNia
{
	public partial class MaterialOrderHelper
    {

        /// <summary>
        /// Each String.Replace is ordinal and case-sensitive, so only lower-case tokens match;
        /// tokens not listed stay in the text unchanged. Null or empty input returns "" before the
        /// order or data context is touched.
        /// </summary>
        public static string SubstituteMaterialOrderFields(string s, MaterialOrder order, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }
            s = s.Replace("@orderid", Convert.ToString(order.Id));
            s = s.Replace("@orderno", Convert.ToString(order.OrderNo));
            s = s.Replace("@orderdate", Convert.ToString(order.Date.HasValue ? order.Date.Value.ToShortDateString() : ""));
            s = s.Replace("@orderedby", Convert.ToString(order.OrderedBy));
            s = s.Replace("@createdby", Convert.ToString(order.CreatedBy));
            s = s.Replace("@createddate", Convert.ToString(order.Created.HasValue ? order.Created.Value.ToShortDateString() : ""));
            s = s.Replace("@createdtime", Convert.ToString(order.Created.HasValue ? order.Created.Value.ToShortTimeString() : ""));
            s = s.Replace("@deliveryaddressname", Convert.ToString(order.DeliveryAddressName));
            s = s.Replace("@deliveryaddressline1", Convert.ToString(order.DeliveryAddressLine1));
            s = s.Replace("@deliveryaddresspostcode", Convert.ToString(order.DeliveryAddressPostcode));

            // The friendly name is the setting stored for the order's creator, not for the current
            // user.
            s = s.Replace("@friendlyname", Convert.ToString(SettingsHelper.LoadSetting("friendlyname", order.CreatedBy, dc)));

            // Deleted items and items without a product are skipped. No ordering is given, so the
            // row picked is whichever the query returns first.
            var firstItemForOrder = dc.MaterialOrderItems.FirstOrDefault(a => a.MaterialOrderId == order.Id && a.Deleted == false && a.Product != null);
            string productCode = "";
            string productDescription = "";
            string productQty = "";
            // With no qualifying item, the three product tokens are replaced with empty strings
            // rather than left in place.
            if (firstItemForOrder != null)
            {
                productCode = firstItemForOrder != null ? firstItemForOrder.Product.Code : "";
                productDescription = firstItemForOrder != null ? firstItemForOrder.Product.Description : "";
                // QtyReqd is nullable, so an item with no quantity yields "" rather than a number.
                productQty = firstItemForOrder != null && firstItemForOrder.QtyReqd.HasValue ? firstItemForOrder.QtyReqd.ToString() : "";
            }

            s = s.Replace("@productcode", Convert.ToString(productCode));
            s = s.Replace("@productdescription", Convert.ToString(productDescription));
            s = s.Replace("@productqty", Convert.ToString(productQty));
            s = s.Replace("@customerorderno", Convert.ToString(order.CustOrderNo));

            // Company tags are replaced last, using the details of the company this order belongs
            // to.
            string companyCode = GetCompanyCodeForOrder(order, dc);
			s = CompanyHelper.ReplaceCompanyTags(s, CompanyHelper.GetCompanyDetails("", companyCode, dc));

            return s;
        }

        /// <summary>
        /// Returns the status id for a given status code.
        /// </summary>
        public static int GetStatusId(string code)
        {
            // Matching is case-insensitive and any unrecognised code maps to Live. A null code
            // throws on ToLower. The display text "On Hold" from GetStatusCode does not map back:
            // it lowercases to "on hold" and falls to Live.
            switch (code.ToLower())
            {
                case "live":
                    return (int)OrderStatusType.Live;
                case "onhold":
                    return (int)OrderStatusType.OnHold;
                case "complete":
                    return (int)OrderStatusType.Complete;
                case "deleted":
                    return (int)OrderStatusType.Deleted;
                default:
                    return (int)OrderStatusType.Live;
            }
        }

        /// <summary>
        /// Returns the status code for a given status id.
        /// </summary>
        public static string GetStatusCode(int id)
        {
            // Any id that is not one of the four listed values returns "Live".
            switch ((OrderStatusType)id)
            {
                case OrderStatusType.Live:
                    return "Live";
                case OrderStatusType.OnHold:
                    return "On Hold";
                case OrderStatusType.Complete:
                    return "Complete";
                case OrderStatusType.Deleted:
                    return "Deleted";
                default:
                    return "Live";
            }
        }

        /// <summary>
        /// Returns the item status id for a given status code.
        /// </summary>
        public static int GetItemStatusId(string code)
        {
            // Same mapping as GetStatusId but over the item status enum. Unknown codes give Live,
            // and null throws.
            switch (code.ToLower())
            {
                case "live":
                    return (int)OrderItemStatusType.Live;
                case "onhold":
                    return (int)OrderItemStatusType.OnHold;
                case "complete":
                    return (int)OrderItemStatusType.Complete;
                case "deleted":
                    return (int)OrderItemStatusType.Deleted;
                default:
                    return (int)OrderItemStatusType.Live;
            }
        }

        /// <summary>
        /// Returns the item status code for a given status id.
        /// </summary>
        public static string GetItemStatusCode(int id)
        {
            // Ids outside the four item statuses fall back to "Live".
            switch ((OrderItemStatusType)id)
            {
                case OrderItemStatusType.Live:
                    return "Live";
                case OrderItemStatusType.OnHold:
                    return "On Hold";
                case OrderItemStatusType.Complete:
                    return "Complete";
                case OrderItemStatusType.Deleted:
                    return "Deleted";
                default:
                    return "Live";
            }
        }

        public static int? GetZoneId(long materialOrderId, ZalroniaDataContext dc)
        {
            // Returns null when the order does not exist, is deleted, or has no zone.
            return (from a in dc.MaterialOrders where a.Deleted == false && a.Id == materialOrderId select a.ZoneId).FirstOrDefault();
        }

        /// <summary>
        /// Creates a new item when itemId is null, or updates the existing one. Returns the item's
        /// database id. Several values arrive as strings and are parsed here, so malformed numbers
        /// or dates throw before anything is saved.
        /// </summary>
        public static long CreateUpdateOrderItem(long orderId, int? itemId, string user, int? productId, int? unitId, int? outletId, int? ewcCodeId, 
                                                    OrderItemCalculation fields, string priceId, string priceLevel, string itemStatus,
                                                    string itemCustOrderNo, string itemPen, string vehicleType, bool isRecurrence,
                                                    int? recurrenceOverrideQty, string parentId, string priceUpdateType, string priceUpdateFixedTo, 
                                                    string startDate, string notes, int? radialZoneId, bool FlatRate, string buySell, 
                                                    bool stopQtyExceeded, bool rebateHidden, string order, string spreadingSupplierCode, decimal? spreadingUnitRate,
                                                    decimal? MinPrice, decimal? MaxPrice,
                                                    ZalroniaDataContext dc)
        {
            MaterialOrderItem item = null;
            bool created = false;
            // An itemId with no matching row leaves item null, and the status assignment below
            // then throws.
            if (itemId.HasValue)
            {
                item = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == itemId);
            }
            else
            {
                // New items start Live and are stamped with the creating user and time.
                item = new MaterialOrderItem
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    MaterialOrderId = orderId,
                    Status = (int)OrderItemStatusType.Live
                };
                // created suppresses every change log below, because a new item has no previous
                // value to record.
                created = true;
            }

            // Matching is case-insensitive. An unrecognised status leaves the current status
            // untouched, which is Live for a new item. A null itemStatus throws.
            switch (itemStatus.ToLower())
            {
                case ("live"):
                    item.Status = (int)OrderItemStatusType.Live;
                    break;
                case ("complete"):
                    item.Status = (int)OrderItemStatusType.Complete;
                    break;
                case ("deleted"):
                    item.Status = (int)OrderItemStatusType.Deleted;
                    break;
                case ("onhold"):
                    item.Status = (int)OrderItemStatusType.OnHold;
                    break;
            }
            item.LastModified = DateTime.Now;
            item.LastModifiedBy = user;
            // An empty startDate keeps the existing start date instead of clearing it.
            if (!string.IsNullOrEmpty(startDate))
            {
                item.StartDate = Convert.ToDateTime(startDate);
            }
            // The log call must run before the assignment below so that it can still read the old
            // product.
            if ((item.ProductId != productId) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "Product", item.Product != null ? item.Product.Code : "", ProductHelper.GetProductCode(productId, dc), dc);
            }

            // Setting the Product navigation property also sets ProductId. A null productId clears
            // it.
            if (productId.HasValue)
            {
                item.Product = ProductHelper.cq_GetProduct_ById(productId.Value, dc);
            }
            else
            {
                item.ProductId = null;
            }

            if ((item.UnitId != unitId) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "Unit", item.UnitOfSale != null ? item.UnitOfSale.Code : "", ProductHelper.GetProductCode(unitId, dc), dc);
            }

            // The unit is handled like the product: log the change, then assign the entity or
            // clear the id.
            if (unitId.HasValue)
            {
                item.UnitOfSale = UnitOfSaleHelper.GetUnitOfSaleFromId(unitId.Value, dc);
            }
            else
            {
                item.UnitId = null;
            }
            if ((item.OutletId != outletId) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "Outlet", item.Outlet != null ? item.Outlet.Code : "", ProductHelper.GetProductCode(outletId, dc), dc);
            }

            if (outletId.HasValue)
            {
                item.Outlet = OutletHelper.GetOutletFromId(outletId.Value, dc);
            }
            else
            {
                item.Outlet = null;
            }
            // The EWC code is copied without being logged.
            item.EWCCodeId = ewcCodeId;

            // Each tracked field follows the same pattern: compare, log the old and new values,
            // then assign. For example, QtyReqd 10 and fields.Qty 12 logs "Qty" with "10" and
            // "12". An old null logs as "".
            if ((item.QtyReqd != fields.Qty) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "Qty",
                    (item.QtyReqd != null) ? item.QtyReqd.ToString() : "",
                    fields.Qty.ToString(), dc);
            }
            item.QtyReqd = fields.Qty;
            if ((item.ProductPrice != fields.ProductPrice) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "ProductPrice",
                    (item.ProductPrice != null) ? item.ProductPrice.ToString() : "",
                    fields.ProductPrice.ToString(), dc);
            }
            item.ProductPrice = fields.ProductPrice;

            // Empty or "0" means no price record. Anything else must parse as an Int32 or this
            // throws.
            if (!string.IsNullOrEmpty(priceId) && priceId != "0")
            {
                item.PriceId = Convert.ToInt32(priceId);
            }
            else
            {
                item.PriceId = null;
            }
            // An empty price level is stored as null.
            if (!string.IsNullOrEmpty(priceLevel))
            {
                item.PriceLevel = Convert.ToInt32(priceLevel);
            }
            else
            {
                item.PriceLevel = null;
            }
            // The price side defaults to "S" when none is given.
            if (string.IsNullOrEmpty(buySell))
            {
                buySell = "S";
            }

            // Convert.ToChar(string) needs exactly one character and throws otherwise.
            item.ProductPriceBuyOrSell = Convert.ToChar(buySell);
            // Tax, discount and tax code are copied from the calculation without being logged.
            item.TaxAmount = fields.Output.Tax;
            item.TaxCodeId = fields.TaxCodeId;
            item.DscountPercentage = fields.DiscountPercent;
            item.DiscountAmount = fields.DiscountAmount;
            if ((item.HaulierId != fields.HualierId) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "ProductPrice", item.Supplier != null ? item.Supplier.ToString() : "", SupplierHelper.GetSupplierCodeFromId(fields.HualierId, dc), dc);
            }

            // The haulier is always reassigned from fields.HualierId, on new and existing items
            // alike.
            item.Supplier = SupplierHelper.GetHaulierFromId(Convert.ToInt32(fields.HualierId), dc);
            if ((item.HaulierUnitCost != fields.HaulUnitCost) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "HaulierUnitCost",
                    (item.HaulierUnitCost != null) ? item.HaulierUnitCost.ToString() : "",
                    fields.HaulUnitCost.ToString(), dc);
            }
            item.HaulierUnitCost = fields.HaulUnitCost;
            if ((item.HaulierCost != fields.HaulCost) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "HaulierCost",
                    (item.HaulierCost != null) ? item.HaulierCost.ToString() : "",
                    fields.HaulCost.ToString(), dc);
            }
            item.HaulierCost = fields.HaulCost;

            if ((item.HaulierCostCode != fields.HaulCostUnit) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "HaulierCostCode",
                    (item.HaulierCostCode != null) ? item.HaulierCostCode.ToString() : "",
                    fields.HaulCostUnit.ToString(), dc);
            }
            item.HaulierCostCode = fields.HaulCostUnit;
            if ((item.HaulierUnitSell != fields.haulUnitSell) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "HaulierUnitSell",
                    (item.HaulierUnitSell != null) ? item.HaulierUnitSell.ToString() : "",
                    fields.haulUnitSell.ToString(), dc);
            }
            item.HaulierUnitSell = fields.haulUnitSell;
            if ((item.HaulierSell != fields.HaulSell) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "HaulierSell",
                    (item.HaulierSell != null) ? item.HaulierSell.ToString() : "",
                    fields.HaulSell.ToString(), dc);
            }
            item.HaulierSell = fields.HaulSell;

            if ((item.HaulierSellCode != fields.haulSellUnit) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "HaulierSellCode",
                    (item.HaulierSellCode != null) ? item.HaulierSellCode.ToString() : "",
                    fields.haulSellUnit.ToString(), dc);
            }
            item.HaulierSellCode = fields.haulSellUnit;
            // UnitPrice is the last logged field. The subtotal, nett, VAT and gross values below
            // come straight from fields.Output and are not logged.
            if ((item.UnitPrice != fields.Output.UnitPrice) && !created)
            {
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, orderId.ToString(), "UnitPrice",
                    (item.UnitPrice != null) ? item.UnitPrice.ToString() : "",
                    fields.Output.UnitPrice.ToString(), dc);
            }
            item.UnitPrice = fields.Output.UnitPrice;
            item.SubTotal = fields.Output.SubTotal;
            item.Nett = fields.Output.Nett;
            item.VatCodeId = fields.VatCodeId;
            item.Vat = fields.Output.Vatt;
            item.Total = fields.Output.Gross;
            // The supplier cost values are copied from the calculation as given.
            item.SupplierUnitCost = fields.SupplierProductPrice;
            item.SupplierHaulBuy = fields.SupplierHaulBuy;
            item.SupplierHaulSell = fields.SupplierHaulSell;
            item.SupplierBuy = fields.SupplierSell;
            // The pen and vehicle type arrive as codes and are resolved to ids through their
            // helpers.
            item.PenId = PenHelper.GetPenIdFromCode(itemPen, dc);
            item.IsRecurrence = isRecurrence;
            item.RecurrenceJobQty = recurrenceOverrideQty;
            item.VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(vehicleType, dc);
            item.CustomerOrderNo = itemCustOrderNo;
            // The price update type string is mapped to its enum through PriceHelper and stored as
            // an int.
            item.PriceUpdateType = (int)PriceHelper.GetPriceUpdateType(priceUpdateType);
            // An empty fixed-to date clears any existing one. Otherwise the string must parse as a
            // date.
            if (!string.IsNullOrEmpty(priceUpdateFixedTo))
            {
                item.PriceUpdateFixedTo = Convert.ToDateTime(priceUpdateFixedTo);
            }
            else
            {
                item.PriceUpdateFixedTo = null;
            }
            // "(None)" is treated like an empty parent. Any other value must parse as an Int64
            // item id.
            if (!string.IsNullOrEmpty(parentId) && parentId != "(None)")
            {
                item.ParentOrderItemId = Convert.ToInt64(parentId);
            }
            else
            {
                item.ParentOrderItemId = null;
            }
            item.Notes = notes;
            item.ZoneId = radialZoneId;
            item.FlatRate = FlatRate;

            // The stored flag is the inverse of the parameter: stopQtyExceeded true stores false.
            item.AllowQuantityExceededOnCreate = !stopQtyExceeded;
            item.Order = order.ToNullInt32();
            item.RebateHidden = rebateHidden;

            // An empty supplier code clears the spreading supplier. Otherwise the code is resolved
            // to an id.
            if (!string.IsNullOrEmpty(spreadingSupplierCode))
            {
                item.SpreadingSupplierId = SupplierHelper.GetSupplierIdFromCode(spreadingSupplierCode, dc);
            }
            else
            {
                item.SpreadingSupplierId = null;
            }
            item.SpreadingUnitRate = spreadingUnitRate;

            // Only new items need inserting. Loaded items are already tracked by the context.
            if (!itemId.HasValue)
            {
                dc.MaterialOrderItems.InsertOnSubmit(item);
            }
            // Min and max prices are still saved, because they are set before SubmitChanges.
            item.MinPrice = MinPrice;
            item.MaxPrice = MaxPrice;
            // This first save gives a new item its Id. The child lookup below and the return value
            // both rely on that Id.
            dc.SubmitChanges();

            // Rebate linking only runs when the item being saved is itself marked rebate-hidden.
            if (rebateHidden)
            {
                // True only when the "purchasingenabled" setting is false and the "rebatetype"
                // setting resolves to Purchasing.
                bool rebatesEnabled = (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false)) && (Zalronia.Core.RebateHelper.GetRebateType(SettingsHelper.LoadSetting("rebatetype", dc)) == RebateHelper.RebateType.Purchasing);
                if (rebatesEnabled)
                {
                    // Logic to find either a parent task that has hidden rebate or look for any child rebate tasks
                    MaterialOrderItem parentTask = dc.MaterialOrderItems.FirstOrDefault(x => x.Id == item.ParentOrderItemId && x.RebateHidden == true && (x.ProductPriceBuyOrSell == 'B' || item.ProductPriceBuyOrSell == 'B'));
                    // A matching parent takes priority. When a parent is found, no child is
                    // searched, so at most one linked item is unhidden.
                    if (parentTask != null)
                    {
                        parentTask.RebateHidden = false;
                    }
                    else
                    {
                        // Unlike the parent search, this search skips deleted children. It unhides
                        // only the first matching child, and either that child or the current item
                        // must be a buy ('B') line.
                        MaterialOrderItem childTask = dc.MaterialOrderItems.FirstOrDefault(x => x.ParentOrderItemId == item.Id && x.Deleted == false && x.RebateHidden == true && (x.ProductPriceBuyOrSell == 'B' || item.ProductPriceBuyOrSell == 'B'));
                        if (childTask != null)
                        {
                            childTask.RebateHidden = false;
                        }
                    }
                    // A second save persists the unhidden flag on the parent or child.
                    dc.SubmitChanges();
                }
            }

            // Send order item to web portal if order account is web enabled
            if (item.MaterialOrder != null && item.MaterialOrder.Account != null && item.MaterialOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                WebPortalHelper.SendMaterialOrderItem(item.Id, user, dc);
            // For new items this is the identity value assigned by the first SubmitChanges.
            return item.Id;
        }
	}
}
