/*
 * Builds the list of RMC order items that a price update entry would touch, for display or further
 * processing by the price increase workflow. It starts from live, unhidden items with status 0
 * whose order carries an account and address not on the exclusion lists. It then narrows that set
 * by the entry's date, job and value flags and by each filter encoded in its Filters string. Every
 * step only adds another Where to the same deferred query, so nothing is read from the data
 * context until the final projection calls ToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;
using FenbeNia.Lookups;
using FenbeNia.Lookups.Customers.Address;
using System.Linq.Expressions;
using Account = Zalronia.DataBase.Account;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Returns one RMCOrderIncreaseData row per matching order item, with order, account,
        /// delivery, product, mix and pricing details flattened into text and values.
        /// </summary>
        public static List<RMCOrderIncreaseData> GetRMCOrderData(PriceUpdate2 priceEntry, bool withTonnages, string user, ZalroniaDataContext dc)
        {
            var result = new List<RMCOrderIncreaseData>();

            // Both exclusion lists are loaded before the query is built so the base query can test
            // membership with Contains.
            var accountIds = GetAccountExclusionList(dc);
            var addressIds = GetAddressExclusionList(dc);

            // The AccountId and AddressId null checks come before the int casts in the same
            // condition, so the casts only apply to orders that have both values.
            var orders = from a in dc.RMCOrderItems
                         where a.Deleted == false
                         && a.RMCOrder != null && a.RMCOrder.Deleted == false && a.Status == 0
                         && a.Hidden == false
                         && a.RMCOrder.AccountId != null && a.RMCOrder.AddressId != null && accountIds.Contains((int)a.RMCOrder.AccountId) == false && addressIds.Contains((int)a.RMCOrder.AddressId) == false
                         select a;

            // Orders with no Date are kept; only dated orders before the cutoff are dropped. For
            // example, with a cutoff of 1 March, an order dated 28 February is removed and an
            // undated order stays.
            if (priceEntry.OrdersGreaterThanDate != null)
            {
                orders = orders.Where(a => a.RMCOrder.Date != null ? a.RMCOrder.Date >= priceEntry.OrdersGreaterThanDate : true);
            }

            // Keeps items with at least one non-deleted job item whose job is not Cancelled and is
            // dated within the last two months of DateTime.Now. Run on 15 May, a job dated 20
            // March qualifies and one dated 10 March does not.
            if (priceEntry.OrderMustHaveJob)
            {
                orders = orders.Where(a => a.RMCJobItems.Any(j => j.Deleted == false && j.RMCJob.Status != (int)Zalronia.Core.JobStatusType.Cancelled && j.RMCJob.Date > DateTime.Now.AddMonths(-2)));
            }

            // An item with a Total of zero or null is dropped, so only priced items remain.
            if (priceEntry.OrderMustHaveValue)
            {
                orders = orders.Where(a =>
                                     a.Deleted == false &&
                                     a.Total != null && a.Total > 0);
            }

            // Filters holds segments separated by "$$", each shaped as name&&value or
            // name&&value&&include. For example, "product&&A1,B2&&false$$zone&&Z1" excludes
            // products A1 and B2 and limits the result to zone Z1.
            var filters = priceEntry.Filters.Split(new string[] { "$$" }, StringSplitOptions.None);
            foreach (var f in filters)
            {
                var filterItems = f.Split(new string[] { "&&" }, StringSplitOptions.None);
                // Include mode is the default when no third part is given; a segment with four or
                // more parts also keeps the default.
                var includeFilter = true;
                if (filterItems.Length == 3)
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                    // FormatException for other text.
                    includeFilter = Convert.ToBoolean(filterItems[2]);
                }
                // Segments with fewer than two parts or an empty value are ignored. The name is
                // matched case-insensitively, and unknown names fall through the switch without
                // effect.
                if (filterItems.Length >= 2 && !String.IsNullOrEmpty(filterItems[1]))
                {
                    switch (filterItems[0].ToLower())
                    {
                        case "product":
                            // Codes are resolved to IDs first. When none resolve, the filter is
                            // skipped rather than emptying the result.
                            var products = ProductHelper.GetProductIdsFromCodeCommaString(filterItems[1], dc);
                            if (products.Any())
                            {
                                // In include mode an item must have a ProductId in the set, and
                                // items without one are dropped. In exclude mode items without a
                                // ProductId are kept, and the rest must not be in the set. The
                                // outlet, zone, area, unit, supplier, account and address cases
                                // below follow the same pattern on their own ID.
                                orders = orders.Where(a => includeFilter ? a.ProductId != null ? products.Contains((int)a.ProductId) : false : a.ProductId != null ? !products.Contains((int)a.ProductId) : true);
                            }
                            break;
                        case "outlet":
                            var outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filterItems[1], dc);
                            if (outlets.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.OutletId != null ? outlets.Contains((int)a.OutletId) : false : a.OutletId != null ? !outlets.Contains((int)a.OutletId) : true);
                            }
                            break;
                        case "zone":
                            var zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filterItems[1], dc);
                            if (zones.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.ZoneId != null ? zones.Contains((int)a.RMCOrder.ZoneId) : false : a.RMCOrder.ZoneId != null ? !zones.Contains((int)a.RMCOrder.ZoneId) : true);
                            }
                            break;
                        case "area":
                            var areas = AreaHelper.GetAreaIdsFromCodeCommaString(filterItems[1], dc);
                            if (areas.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.AreaId != null ? areas.Contains((int)a.RMCOrder.AreaId) : false : a.RMCOrder.AreaId != null ? !areas.Contains((int)a.RMCOrder.AreaId) : true);
                            }
                            break;
                        case "unit":
                            // This is the only lookup called with the extra true argument; the
                            // resulting IDs are matched against the item's UnitId.
                            var units = UnitOfSaleHelper.GetUnitIdsFromCodeCommaString(filterItems[1], dc, true);
                            if (units.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.UnitId != null ? units.Contains((int)a.UnitId) : false : a.UnitId != null ? !units.Contains((int)a.UnitId) : true);
                            }
                            break;
                        case "supplier":
                            var suppliers = SupplierHelper.GetSupplierIdsFromCodeCommaString(filterItems[1], dc);
                            if (suppliers.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.SupplierId != null ? suppliers.Contains((int)a.RMCOrder.SupplierId) : false : a.RMCOrder.SupplierId != null ? !suppliers.Contains((int)a.RMCOrder.SupplierId) : true);
                            }
                            break;
                        case "cash sale":
                            // Only the exact text "Yes" selects cash sales; any other value,
                            // including "yes", selects non-cash orders. The include flag is not
                            // used here.
                            if (filterItems[1] == "Yes")
                            {
                                orders = orders.Where(a => a.RMCOrder.CashSale == true);
                            }
                            else
                            {
                                orders = orders.Where(a => a.RMCOrder.CashSale == false);
                            }
                            break;
                        case "account sale":
                            // This mirrors the cash sale filter: "Yes" keeps orders where CashSale
                            // is false.
                            if (filterItems[1] == "Yes")
                            {
                                orders = orders.Where(a => a.RMCOrder.CashSale == false);
                            }
                            else
                            {
                                orders = orders.Where(a => a.RMCOrder.CashSale == true);
                            }
                            break;
                        case "account":
                            var accounts = AccountHelper.GetAccountIdsFromCodeCommaString(filterItems[1], dc);
                            if (accounts.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.AccountId != null ? accounts.Contains((int)a.RMCOrder.AccountId) : false : a.RMCOrder.AccountId != null ? !accounts.Contains((int)a.RMCOrder.AccountId) : true);
                            }
                            break;
                        case "address":
                            var address = AddressHelper.GetAddressIdsFromCodeCommaString(filterItems[1], dc);
                            if (address.Any())
                            {
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.AddressId != null ? address.Contains((int)a.RMCOrder.AddressId) : false : a.RMCOrder.AddressId != null ? !address.Contains((int)a.RMCOrder.AddressId) : true);
                            }
                            break;
                        case "price group":
                            var priceGroups = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filterItems[1], dc);
                            if (priceGroups.Any())
                            {
                                // Orders with no account or no price group on their account are
                                // dropped in include mode and kept in exclude mode.
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.AccountId != null && a.RMCOrder.Account.PriceGroupId != null ? priceGroups.Contains((int)a.RMCOrder.Account.PriceGroupId) : false : a.RMCOrder.AccountId != null && a.RMCOrder.Account.PriceGroupId != null ? !priceGroups.Contains((int)a.RMCOrder.Account.PriceGroupId) : true);
                            }
                            break;
                        case "broker":
                            // Exact "Yes" keeps broker accounts and anything else keeps non-broker
                            // accounts; the include flag is ignored.
                            if (filterItems[1] == "Yes")
                            {
                                orders = orders.Where(a => a.RMCOrder.Account.Broker);
                            }
                            else
                            {
                                orders = orders.Where(a => a.RMCOrder.Account.Broker == false);
                            }
                            break;
                        case "product group":
                            var productGroups = ProductTypeHelper.GetProductGroupIdsFromCodeCommaString(filterItems[1], dc);
                            if (productGroups.Any())
                            {
                                // Unlike the product filter, items with no Product are dropped in
                                // both modes, because the Product check sits outside the
                                // include/exclude choice.
                                orders = orders.Where(a => a.Product != null && (includeFilter ? a.Product.ProductTypeId != null ? productGroups.Contains((int)a.Product.ProductTypeId) : false : a.Product.ProductTypeId != null ? !productGroups.Contains((int)a.Product.ProductTypeId) : true));
                            }
                            break;
                        case "address type":
                            var addressTypes = AddressTypeHelper.GetAddressTypeIdsFromCodeCommaString(filterItems[1], dc);
                            if (addressTypes.Any())
                            {
                                // Orders with no Address are dropped in both modes; a missing
                                // AddressTypeId is handled like a missing ID in the product
                                // filter.
                                orders = orders.Where(a => a.RMCOrder.Address != null && (includeFilter ? a.RMCOrder.Address.AddressTypeId != null ? addressTypes.Contains((int)a.RMCOrder.Address.AddressTypeId) : false : a.RMCOrder.Address.AddressTypeId != null ? !addressTypes.Contains((int)a.RMCOrder.Address.AddressTypeId) : true));
                            }
                            break;
                        case "location":
                            var locations = LocationHelper.GetLocationIdsFromCodeCommaString(filterItems[1], dc);
                            if (locations.Any())
                            {
                                // Items with no Outlet are dropped in both modes before the
                                // outlet's LocationId is tested.
                                orders = orders.Where(a => a.Outlet != null && (includeFilter ? a.Outlet.LocationId != null ? locations.Contains((int)a.Outlet.LocationId) : false : a.Outlet.LocationId != null ? !locations.Contains((int)a.Outlet.LocationId) : true));
                            }
                            break;
                        case "account name like":
                            var accountNameLike = filterItems[1];
                            if (!String.IsNullOrEmpty(accountNameLike))
                            {
                                // The match is a case-insensitive substring test. Unlike the ID
                                // filters, both modes drop orders with no account or no account
                                // name. For example, "smith" in exclude mode removes "Smith Ltd"
                                // and also any order without a name.
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.Account != null && a.RMCOrder.Account.Name != null ? a.RMCOrder.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false : a.RMCOrder.Account != null && a.RMCOrder.Account.Name != null ? !a.RMCOrder.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false);
                            }
                            break;
                        case "address name like":
                            var addressNameLike = filterItems[1];
                            if (!String.IsNullOrEmpty(addressNameLike))
                            {
                                // This applies the same substring rule as the account name filter
                                // to the order's DeliveryAddressName. Orders with no delivery name
                                // are dropped in both modes.
                                orders = orders.Where(a => includeFilter ? a.RMCOrder.DeliveryAddressName != null ? a.RMCOrder.DeliveryAddressName.ToLower().Contains(addressNameLike.ToLower()) : false : a.RMCOrder.DeliveryAddressName != null ? !a.RMCOrder.DeliveryAddressName.ToLower().Contains(addressNameLike.ToLower()) : false);
                            }
                            break;
                    }
                }
            }

            // ToList runs the whole composed query once. Text fields for a missing account,
            // product, zone, unit, outlet, vehicle type, supplier, address type or price group
            // become empty strings. OrderNo is converted to text.
            result = orders.Select(a => new RMCOrderIncreaseData
            {
                OrderId = a.OrderId,
                OrderItemId = a.Id,
                OrderNo = a.RMCOrder.OrderNo.ToString(),
                Created = a.Created,
                Date = a.RMCOrder.Date,
                CashSale = a.RMCOrder.CashSale,
                AccountNo = a.RMCOrder.AccountId != null ? a.RMCOrder.Account.AccountNo : "",
                AccountName = a.RMCOrder.AccountId != null ? a.RMCOrder.Account.Name : "",
                DeliveryAddressName = a.RMCOrder.DeliveryAddressName,
                DeliveryAddressLine1 = a.RMCOrder.DeliveryAddressLine1,
                DeliveryAddressLine2 = a.RMCOrder.DeliveryAddressLine2,
                DeliveryAddressLine3 = a.RMCOrder.DeliveryAddressLine3,
                DeliveryAddressLine4 = a.RMCOrder.DeliveryAddressLine4,
                DeliveryAddressPostcode = a.RMCOrder.DeliveryAddressPostcode,
                Product = a.ProductId != null ? a.Product.Code : "",
                Zone = a.RMCOrder.Zone != null ? a.RMCOrder.Zone.Code : "",
                Unit = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                Outlet = a.Outlet != null ? a.Outlet.Code : "",
                ConcreteGrade = a.Product.RMCProduct.RMCConcreteGrade.Description,
                AggregateType = a.Product.RMCProduct.RMCAggregateType.Description,
                AggregateSize = a.Product.RMCProduct.RMCAggregateSize.Description,
                CementType = a.Product.RMCProduct.RMCCementType.Description,
                SlumpClass = a.Product.RMCProduct.RMCSlump.Description,
                Slump = a.Product.RMCProduct.RMCSlump.Slump,
                WaterCemetRatio = a.Product.RMCProduct.WaterCemRatio,
                MixType = a.Product.RMCProduct.RMCMixType.Code,
                NewtonStrength = a.NewtonStrength,
                BatchBookRef = a.BatchBookRef,
                CustOrderNo = a.RMCOrder.CustOrderNo,
                ItemCustOrderNo = a.CustomerOrderNo,
                ProductPrice = a.ProductSell,
                HaulSellUnitPrice = a.HaulierSell,
                Margin = a.Margin,
                PPU = a.UnitPrice,
                AddressType = a.RMCOrder.Address.AddressType != null ? a.RMCOrder.Address.AddressType.Code : "",
                Broker = a.RMCOrder.Account.Broker,
                PriceGroup = a.RMCOrder.Account.PriceGroup != null ? a.RMCOrder.Account.PriceGroup.Code : "",
                PriceUpdateTypeValue = a.PriceUpdateType,
                PriceUpdateFixedToValue = a.PriceUpdateFixedTo,
                VehicleType = a.VehicleType != null ? a.VehicleType.Code : "",
                Supplier = a.Supplier != null ? a.Supplier.Code : ""
            }).ToList();

            // The list is empty, not null, when no items pass the filters.
            return result;
        }
    }
}
