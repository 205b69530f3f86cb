/*
 * Builds the lists of orders that a price update applies to. GetMaterialOrderData and
 * GetSkipOrders each start from undeleted live or active orders whose account and address are set
 * and not on the exclusion lists. They then narrow one deferred query by the entry's date, job and
 * value flags, and by its "$$"-separated field filters, with each entry adding a Where in turn.
 * GetSkipOrderData and GetSkipOrderItemData both call GetSkipOrders and add their own projection,
 * so the per-order and per-charge results always share the same order filter. The query runs only
 * at the final ToList; the exclusion and code lookups are called while it is being built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Zalronia.DataBase;
using FenbeNia.Lookups.Customers.Address;
using FenbeNia.Lookups;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Returns the open, visible material order lines that match the price entry's date, job,
        /// value and field filters. Every step narrows a single deferred query.
        /// </summary>
        public static List<MaterialOrderIncreaseData> GetMaterialOrderData(PriceUpdate2 priceEntry, Boolean withTonnages, String user, ZalroniaDataContext dc)
        {
            // Starts empty and is replaced by the query's result, so callers always get a list,
            // which is empty when nothing matches.
            List<MaterialOrderIncreaseData> returnArray = new List<MaterialOrderIncreaseData> { };

            // Initial filtering
            var accountIds = GetAccountExclusionList(dc);
            // Both exclusion lists apply whatever the filters say, and GetSkipOrders uses the same
            // two lists for skip orders.
            var addressIds = GetAddressExclusionList(dc);
            // Every line must be undeleted, live and not hidden, on an undeleted order whose
            // account and address are set and not on the exclusion lists. The int casts are
            // reached only after the null checks in the same && chain.
            var data = dc.MaterialOrderItems
                .Where(a => !a.Deleted && (a.MaterialOrder != null && !a.MaterialOrder.Deleted) && a.Status == (int)Zalronia.Core.Modules.Material.OrderItemStatusType.Live && a.Hidden == false 
                        && (a.MaterialOrder.AccountId != null && a.MaterialOrder.AddressId != null 
                        && !accountIds.Contains((int)a.MaterialOrder.AccountId) && !addressIds.Contains((int)a.MaterialOrder.AddressId)));

            // Order date
            if (priceEntry.OrdersGreaterThanDate != null)
            {
                // Orders with no Date pass this check.
                data = data.Where(a => a.MaterialOrder.Date != null ? a.MaterialOrder.Date >= priceEntry.OrdersGreaterThanDate : true);
            }

            // Job link
            if (priceEntry.OrderMustHaveJob)
            {
                // At least one undeleted job item must link to a job whose Status is not 4 and
                // which is dated within two months before now. Run on 15 March, a job must be
                // dated after 15 January.
                data = data.Where(a => a.MaterialJobItems.Any(j => !j.Deleted && j.MaterialJob.Status != (int)Zalronia.Core.JobStatusType.Cancelled && (j.MaterialJob.Date > DateTime.Now.AddMonths(-2))));
            }

            // Order value
            if (priceEntry.OrderMustHaveValue)
            {
                // A Total of zero or below, or null, excludes the line.
                data = data.Where(a => !a.Deleted && a.Total != null && a.Total > 0);
            }

            // Exclusion filters
            string[] filters = priceEntry.Filters.Split(new string[] { "$$" }, StringSplitOptions.None);
            // Filters holds entries split by "$$", each "field&&value" or "field&&value&&include",
            // e.g. "product&&A1,B2&&false$$zone&&Z1" drops products A1 and B2 and keeps only zone
            // Z1. Entries are combined with AND, in the order given.
            foreach (string filterString in filters)
            {
                // Split keeps empty parts, so "product&&&&false" gives three parts with an empty
                // value, and that entry is skipped below.
                string[] filter = filterString.Split(new string[] { "&&" }, StringSplitOptions.None);
                // Declared inside the loop so each deferred Where captures its own value. Hoisting
                // it would make every earlier filter use the last entry's flag when the query
                // runs.
                Boolean includeFilter = true;
                // Only exactly three parts read the flag. "zone&&Z1&&false&&x" has four parts, so
                // include stays true and the extra parts are ignored.
                if (filter.Length == 3)
                {
                    // A missing third part means include. Convert.ToBoolean accepts only "true" or
                    // "false" in any case and throws FormatException on anything else.
                    includeFilter = Convert.ToBoolean(filter[2]);
                }
                // Entries with fewer than two parts or an empty value are skipped. An empty
                // Filters string splits into one empty entry, so no filter is applied.
                if (filter.Length >= 2)
                {
                    if (!string.IsNullOrEmpty(filter[1]))
                    {
                        // Field names match case-insensitively. Unknown names are ignored.
                        switch (filter[0].ToLower())
                        {
                            case "product":
                                // products is tested with Any while the query is being built, and
                                // the Where captures it for the Contains test when the query runs.
                                var products = ProductHelper.GetProductIdsFromCodeCommaString(filter[1], dc);
                                // If no codes resolve to ids, the filter is skipped entirely
                                // rather than matching nothing. In include mode lines with no id
                                // are dropped; in exclude mode they are kept.
                                if (products.Any())
                                    data = data.Where(a => includeFilter ? (a.ProductId != null ? products.Contains((int)a.ProductId) : false) : (a.ProductId != null ? !products.Contains((int)a.ProductId) : true));
                                break;

                            case "outlet":
                                // Outlet, unit and product are the line's own fields, so lines on
                                // the same order can pass or fail them separately.
                                var outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filter[1], dc);
                                if (outlets.Any())
                                    data = data.Where(a => includeFilter ? (a.OutletId != null ? outlets.Contains((int)a.OutletId) : false) : (a.OutletId != null ? !outlets.Contains((int)a.OutletId) : true));
                                break;

                            // Zone, area, supplier, account and address are read from the order,
                            // so all lines of an order pass or fail these filters together.
                            case "zone":
                                var zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filter[1], dc);
                                // For example, "zone&&Z1,Z2&&false" removes lines whose order is
                                // in Z1 or Z2 and keeps lines whose order has no zone.
                                if (zones.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.ZoneId != null ? zones.Contains((int)a.MaterialOrder.ZoneId) : false) : (a.MaterialOrder.ZoneId != null ? !zones.Contains((int)a.MaterialOrder.ZoneId) : true));
                                break;

                            case "area":
                                var areas = AreaHelper.GetAreaIdsFromCodeCommaString(filter[1], dc);
                                if (areas.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.AreaId != null ? areas.Contains((int)a.MaterialOrder.AreaId) : false) : (a.MaterialOrder.AreaId != null ? !areas.Contains((int)a.MaterialOrder.AreaId) : true));
                                break;

                            case "unit":
                                var units = UnitOfSaleHelper.GetUnitIdsFromCodeCommaString(filter[1], dc, true);
                                if (units.Any())
                                    data = data.Where(a => includeFilter ? (a.UnitId != null ? units.Contains((int)a.UnitId) : false) : (a.UnitId != null ? !units.Contains((int)a.UnitId) : true));
                                break;

                            // This tests the order's SupplierId, while the Supplier code in the
                            // result comes from the line's own Supplier.
                            case "supplier":
                                var suppliers = SupplierHelper.GetSupplierIdsFromCodeCommaString(filter[1], dc);
                                if (suppliers.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.SupplierId != null ? suppliers.Contains((int)a.MaterialOrder.SupplierId) : false) : (a.MaterialOrder.SupplierId != null ? !suppliers.Contains((int)a.MaterialOrder.SupplierId) : true));
                                break;

                            case "cash sale":
                                // Only the exact, case-sensitive "Yes" selects cash sales. Any
                                // other value selects non-cash sales, and the include flag is not
                                // used.
                                if (filter[1] == "Yes")
                                    data = data.Where(a => a.MaterialOrder.CashSale == true);
                                else
                                    data = data.Where(a => a.MaterialOrder.CashSale == false);
                                break;

                            // Entries are ANDed, so "cash sale&&Yes$$account sale&&Yes" leaves no
                            // lines.
                            case "account sale":
                                // This is the inverse of "cash sale": "Yes" keeps lines where
                                // CashSale is false.
                                if (filter[1] == "Yes")
                                    data = data.Where(a => a.MaterialOrder.CashSale == false);
                                else
                                    data = data.Where(a => a.MaterialOrder.CashSale == true);
                                break;

                            // The base filter already requires AccountId, so here include keeps
                            // only the listed accounts and exclude removes them, and the null
                            // branches never apply. The same holds for the address filter below.
                            case "account":
                                var accounts = AccountHelper.GetAccountIdsFromCodeCommaString(filter[1], dc);
                                if (accounts.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.AccountId != null ? accounts.Contains((int)a.MaterialOrder.AccountId) : false) : (a.MaterialOrder.AccountId != null ? !accounts.Contains((int)a.MaterialOrder.AccountId) : true));
                                break;

                            case "address":
                                var address = AddressHelper.GetAddressIdsFromCodeCommaString(filter[1], dc);
                                if (address.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.AddressId != null ? address.Contains((int)a.MaterialOrder.AddressId) : false) : (a.MaterialOrder.AddressId != null ? !address.Contains((int)a.MaterialOrder.AddressId) : true));
                                break;

                            // AccountId is always set by the base filter, so only a missing
                            // PriceGroupId reaches the null branches.
                            case "price group":
                                var priceGroups = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filter[1], dc);
                                // Lines without an account or price group are dropped when
                                // including and kept when excluding.
                                if (priceGroups.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.AccountId != null && a.MaterialOrder.Account.PriceGroupId != null ? priceGroups.Contains((int)a.MaterialOrder.Account.PriceGroupId) : false) : (a.MaterialOrder.AccountId != null && a.MaterialOrder.Account.PriceGroupId != null ? !priceGroups.Contains((int)a.MaterialOrder.Account.PriceGroupId) : true));
                                break;

                            // Account is read without a null check, relying on the base filter's
                            // non-null AccountId.
                            case "broker":
                                // As with "cash sale", only "Yes" matches, and the include flag is
                                // not used.
                                if (filter[1] == "Yes")
                                    data = data.Where(a => a.MaterialOrder.Account.Broker == true);
                                else
                                    data = data.Where(a => a.MaterialOrder.Account.Broker == false);
                                break;

                            // The codes resolve to ids that are compared with the product's
                            // ProductTypeId.
                            case "product group":
                                var productGroups = ProductTypeHelper.GetProductGroupIdsFromCodeCommaString(filter[1], dc);
                                // Lines with no Product are dropped in both modes, unlike the id
                                // filters above.
                                if (productGroups.Any())
                                    data = data.Where(a => a.Product != null && (includeFilter ? (a.Product.ProductTypeId != null ? productGroups.Contains((int)a.Product.ProductTypeId) : false) : (a.Product.ProductTypeId != null ? !productGroups.Contains((int)a.Product.ProductTypeId) : true)));
                                break;

                            case "address type":
                                var addressTypes = AddressTypeHelper.GetAddressTypeIdsFromCodeCommaString(filter[1], dc);
                                // Lines with no Address are dropped in both modes.
                                if (addressTypes.Any())
                                    data = data.Where(a => a.MaterialOrder.Address != null && (includeFilter ? (a.MaterialOrder.Address.AddressTypeId != null ? addressTypes.Contains((int)a.MaterialOrder.Address.AddressTypeId) : false) : (a.MaterialOrder.Address.AddressTypeId != null ? !addressTypes.Contains((int)a.MaterialOrder.Address.AddressTypeId) : true)));
                                break;

                            // Matches the LocationId of the line's outlet, not a field of the
                            // order.
                            case "location":
                                var locations = LocationHelper.GetLocationIdsFromCodeCommaString(filter[1], dc);
                                // Lines with no Outlet are dropped in both modes.
                                if (locations.Any())
                                    data = data.Where(a => a.Outlet != null && (includeFilter ? (a.Outlet.LocationId != null ? locations.Contains((int)a.Outlet.LocationId) : false) : (a.Outlet.LocationId != null ? !locations.Contains((int)a.Outlet.LocationId) : true)));
                                break;

                            // For example, "road" includes an account named "Mill Road Depot" and,
                            // in exclude mode, removes it.
                            case "account name like":
                                var accountNameLike = filter[1];
                                // This is a case-insensitive substring match. Lines with no
                                // account or name are dropped in exclude mode too, unlike the id
                                // filters.
                                if (!string.IsNullOrEmpty(accountNameLike))
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.Account != null && a.MaterialOrder.Account.Name != null ? a.MaterialOrder.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false) : (a.MaterialOrder.Account != null && a.MaterialOrder.Account.Name != null ? !a.MaterialOrder.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false));
                                break;

                            // Both sides are lowercased in the query, so "MILL" matches a delivery
                            // name of "Mill Lane".
                            case "address name like":
                                var addressNameLike = filter[1];
                                // A null DeliveryAddressName drops the line in both modes.
                                if (!string.IsNullOrEmpty(addressNameLike))
                                    if (includeFilter)
                                        data = data.Where(a => a.MaterialOrder.DeliveryAddressName != null ? a.MaterialOrder.DeliveryAddressName.ToLower().Contains(addressNameLike.ToLower()) : false);
                                    else
                                        data = data.Where(a => a.MaterialOrder.DeliveryAddressName != null ? !a.MaterialOrder.DeliveryAddressName.ToLower().Contains(addressNameLike.ToLower()) : false);
                                break;
                        }
                    }
                }
            }

            // The query built above runs once here, and only the fields projected below are read.
            // Missing product, zone, unit, outlet, price group, vehicle type or supplier codes
            // become "".
            returnArray = data.Select(a => new MaterialOrderIncreaseData
            {
                OrderId = (int)a.MaterialOrderId,
                OrderItemId = a.Id,
                OrderNo = a.MaterialOrder.OrderNo.ToString(),
                Created = a.Created,
                Date = a.MaterialOrder.Date,
                CashSale = a.MaterialOrder.CashSale,
                AccountNo = a.MaterialOrder.AccountId != null ? a.MaterialOrder.Account.AccountNo : "",
                AccountName = a.MaterialOrder.AccountId != null ? a.MaterialOrder.Account.Name : "",
                DeliveryAddressName = a.MaterialOrder.DeliveryAddressName,
                DeliveryAddressLine1 = a.MaterialOrder.DeliveryAddressLine1,
                DeliveryAddressLine2 = a.MaterialOrder.DeliveryAddressLine2,
                DeliveryAddressLine3 = a.MaterialOrder.DeliveryAddressLine3,
                DeliveryAddressLine4 = a.MaterialOrder.DeliveryAddressLine4,
                DeliveryAddressPostcode = a.MaterialOrder.DeliveryAddressPostcode,
                Product = a.ProductId != null ? a.Product.Code : "",
                Zone = a.MaterialOrder.Zone != null ? a.MaterialOrder.Zone.Code : "",
                Unit = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                Outlet = a.Outlet != null ? a.Outlet.Code : "",
                CustOrderNo = a.MaterialOrder.CustOrderNo,
                ItemCustOrderNo = a.CustomerOrderNo,
                ProductPrice = a.ProductPrice,
                HaulSellUnitPrice = a.HaulierUnitSell,
                HaulBuyUnitPrice = a.HaulierUnitCost,
                PPU = a.UnitPrice,
                AddressType = a.MaterialOrder.Address.AddressType != null ? a.MaterialOrder.Address.AddressType.Code : "",
                Broker = a.MaterialOrder.Account.Broker,
                PriceGroup = a.MaterialOrder.Account.PriceGroup != null ? a.MaterialOrder.Account.PriceGroup.Code : "",
                PriceUpdateTypeValue = a.PriceUpdateType,
                PriceUpdateFixedToValue = a.PriceUpdateFixedTo,
                VehicleType = a.VehicleType != null ? a.VehicleType.Code : "",
                Supplier = a.Supplier != null ? a.Supplier.Code : ""
            }).ToList();

            // The projection reads Address.AddressType and Account.Broker without null checks,
            // relying on the base filter's non-null AddressId and AccountId. The OrderId cast
            // relies on that filter's MaterialOrder check.
            return returnArray;
        }

        /// <summary>
        /// Returns the active skip orders that match the price entry's date, job, value and field
        /// filters, as GetMaterialOrderData does for material order lines. withTonnages keeps only
        /// orders with a tonnage charge.
        /// </summary>
        public static List<SkipOrderIncreaseData> GetSkipOrderData(PriceUpdate2 priceEntry, bool withTonnages, string user, ZalroniaDataContext dc)
        {
            // data is still a deferred query: the Select is added to it, and the whole query runs
            // once at ToList.
            var data = GetSkipOrders(priceEntry, withTonnages, dc);

            // One row per order. AddressType and Broker are read without null checks because the
            // base filter keeps only orders with AddressId and AccountId set. WasteType is read
            // through Product1 only when WasteTypeId is set.
            return data.Select(a => new SkipOrderIncreaseData
            {
                Id = a.Id,
                OrderNo = a.OrderNo,
                Created = a.Created,
                CashSale = a.CashSale,
                AccountNo = a.AccountId != null ? a.Account.AccountNo : "",
                AccountName = a.AccountId != null ? a.Account.Name : "",
                DeliveryAddressName = a.DeliveryAddressName,
                DeliveryAddressLine1 = a.DeliveryAddressLine1,
                DeliveryAddressLine2 = a.DeliveryAddressLine2,
                DeliveryAddressLine3 = a.DeliveryAddressLine3,
                DeliveryAddressLine4 = a.DeliveryAddressLine4,
                DeliveryAddressPostcode = a.DeliveryAddressPostcode,
                Product = a.ProductId != null ? a.Product.Code : "",
                WasteType = a.WasteTypeId != null ? a.Product1.Code : "",
                Zone = a.Zone != null ? a.Zone.Code : "",
                Outlet = a.Outlet != null ? a.Outlet.Code : "",
                CustOrderNo = a.CustOrderNo,
                DeliveryPrice = a.DeliveryPrice,
                ExchangePrice = a.ExchangePrice,
                CollectionPrice = a.CollectionPrice,
                WaitandLoadPrice = a.WaitandLoadPrice,
                RepPrice = a.RepositionPrice,
                TonnageCharge = a.TonnageCharge,
                TonnageChargeValue = a.TonnageChargeValue,
                TonnageMin = a.TonnageMin,
                TonnageMax = a.TonnageMax,
                TonnageOverTNS = a.TonnageOverTNS,
                AddressType = a.Address.AddressType != null ? a.Address.AddressType.Code : "",
                Broker = a.Account.Broker,
            }).ToList();
        }

        /// <summary>
        /// Returns the undeleted, visible charges of the skip orders GetSkipOrderData selects, one
        /// row per charge with its order's details; Id is the order's id.
        /// </summary>
        public static List<SkipOrderChargesData> GetSkipOrderItemData(PriceUpdate2 priceEntry, bool withTonnages, string user, ZalroniaDataContext dc)
        {
            // This is the same deferred order query, so the order filters and the charge join
            // below run as one database query.
            var orders = GetSkipOrders(priceEntry, withTonnages, dc);

            // This is an inner join: orders with no visible charge give no rows, and an order with
            // three visible charges gives three rows that share its fields. A null BuyOrSell is
            // reported as 'S'.
            return (from c in dc.SkipOrderCharges
                    join a in orders on c.OrderId equals a.Id
                    where !c.Deleted && !c.Hidden
                    select new SkipOrderChargesData
                    {
                        // Id is the order's id, not the charge's, so it repeats across an order's
                        // rows and cannot tell charges apart.
                        Id = a.Id,
                        OrderNo = a.OrderNo,
                        Created = a.Created,
                        CashSale = a.CashSale,
                        AccountNo = a.AccountId != null ? a.Account.AccountNo : "",
                        AccountName = a.AccountId != null ? a.Account.Name : "",
                        DeliveryAddressName = a.DeliveryAddressName,
                        DeliveryAddressLine1 = a.DeliveryAddressLine1,
                        DeliveryAddressLine2 = a.DeliveryAddressLine2,
                        DeliveryAddressLine3 = a.DeliveryAddressLine3,
                        DeliveryAddressLine4 = a.DeliveryAddressLine4,
                        DeliveryAddressPostcode = a.DeliveryAddressPostcode,
                        Product = a.ProductId != null ? a.Product.Code : "",
                        WasteType = a.WasteTypeId != null ? a.Product1.Code : "",
                        Zone = a.Zone != null ? a.Zone.Code : "",
                        Outlet = a.Outlet != null ? a.Outlet.Code : "",
                        CustOrderNo = a.CustOrderNo,
                        AddressType = a.Address.AddressType != null ? a.Address.AddressType.Code : "",
                        Broker = a.Account.Broker,
                        ProductItem = c.Product != null ? c.Product.Code : "",
                        UnitItem = c.UnitOfSale != null ? c.UnitOfSale.Code : "",
                        OutletItem = c.Outlet != null ? c.Outlet.Code : "",
                        PPU = c.PPU,
                        Ref = c.Ref,
                        Date = c.AssociatedDate,
                        Qty = c.Qty,
                        Total = c.Total,
                        BuySell = c.BuyOrSell ?? 'S',
                        CustomerOrderNumber = c.CustOrderNo,
                    }).ToList();
        }

        /// <summary>
        /// The undeleted active skip orders, with account and address set and not excluded, that
        /// pass the entry's filters (the same fields and "$$"/"&&" form as the material orders).
        /// </summary>
        private static IQueryable<SkipOrder> GetSkipOrders(PriceUpdate2 priceEntry, bool withTonnages, ZalroniaDataContext dc)
        {
            // These are the same exclusion lists as for material lines. Any order whose account or
            // address id is in them is dropped before the other filters apply.
            var accountIds = GetAccountExclusionList(dc);
            var addressIds = GetAddressExclusionList(dc);
            // Past this filter AccountId and AddressId are never null. The account, address and
            // price group filters below, and the projections in both callers, cast or dereference
            // them without checks.
            var data = dc.SkipOrders
                .Where(a => !a.Deleted && a.Status == (int)Zalronia.Core.Modules.Skip.OrderStatusType.Active
                        && a.AccountId != null && a.AddressId != null
                        && !accountIds.Contains((int)a.AccountId) && !addressIds.Contains((int)a.AddressId));

            // An order with TonnageCharge set but a TonnageChargeValue of 0 or null is dropped.
            // When withTonnages is false, tonnage plays no part.
            if (withTonnages)
            {
                data = data.Where(a => a.TonnageCharge && a.TonnageChargeValue != null && a.TonnageChargeValue > 0);
            }

            // As for material orders, an order with no Date passes.
            if (priceEntry.OrdersGreaterThanDate != null)
            {
                data = data.Where(a => a.Date != null ? a.Date >= priceEntry.OrdersGreaterThanDate : true);
            }

            // An undeleted skip job dated after two months before now is enough. Unlike material
            // jobs, the job's status is not tested.
            if (priceEntry.OrderMustHaveJob)
            {
                data = data.Where(a => a.SkipJobs.Any(j => !j.Deleted && j.Date > DateTime.Now.AddMonths(-2)));
            }

            // One positive price of the six is enough: DeliveryPrice 0 with CollectionPrice 45
            // passes. A null price does not count as above zero.
            if (priceEntry.OrderMustHaveValue)
            {
                data = data.Where(a => a.DeliveryPrice > 0 || a.ExchangePrice > 0 || a.CollectionPrice > 0 || a.WaitandLoadPrice > 0 || a.RepositionPrice > 0
                    || a.TonnageChargeValue > 0);
            }

            // A null Filters is read as an empty string, which splits into one empty entry, so no
            // field filter is applied.
            string[] filters = (priceEntry.Filters ?? "").Split(new string[] { "$$" }, StringSplitOptions.None);
            foreach (string filterString in filters)
            {
                // Each entry is "field&&value" or "field&&value&&include", as for the material
                // lines.
                string[] filter = filterString.Split(new string[] { "&&" }, StringSplitOptions.None);
                // Declared inside the loop so that each deferred Where keeps the flag of its own
                // entry.
                Boolean includeFilter = true;
                if (filter.Length == 3)
                {
                    // Anything but true or false, in any case, throws FormatException, so one bad
                    // entry stops both skip queries.
                    includeFilter = Convert.ToBoolean(filter[2]);
                }
                if (filter.Length >= 2 && !string.IsNullOrEmpty(filter[1]))
                {
                    // Field names are lowercased first, and an unknown name adds no filter.
                    switch (filter[0].ToLower())
                    {
                        // If no code resolves to an id, no filter is added, so "product&&ZZZ" with
                        // an unknown code keeps every order.
                        case "product":
                            var products = ProductHelper.GetProductIdsFromCodeCommaString(filter[1], dc);
                            if (products.Any())
                                data = data.Where(a => includeFilter ? (a.ProductId != null ? products.Contains((int)a.ProductId) : false) : (a.ProductId != null ? !products.Contains((int)a.ProductId) : true));
                            break;

                        // Waste type codes are resolved with the same product lookup and compared
                        // with WasteTypeId, so a waste type is named by its product code.
                        case "waste type":
                            var wasteTypes = ProductHelper.GetProductIdsFromCodeCommaString(filter[1], dc);
                            if (wasteTypes.Any())
                                data = data.Where(a => includeFilter ? (a.WasteTypeId != null ? wasteTypes.Contains((int)a.WasteTypeId) : false) : (a.WasteTypeId != null ? !wasteTypes.Contains((int)a.WasteTypeId) : true));
                            break;

                        // Outlet, zone, area and supplier are the skip order's own fields. Include
                        // drops orders without the id, and exclude keeps them.
                        case "outlet":
                            var outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filter[1], dc);
                            if (outlets.Any())
                                data = data.Where(a => includeFilter ? (a.OutletId != null ? outlets.Contains((int)a.OutletId) : false) : (a.OutletId != null ? !outlets.Contains((int)a.OutletId) : true));
                            break;

                        case "zone":
                            var zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filter[1], dc);
                            if (zones.Any())
                                data = data.Where(a => includeFilter ? (a.ZoneId != null ? zones.Contains((int)a.ZoneId) : false) : (a.ZoneId != null ? !zones.Contains((int)a.ZoneId) : true));
                            break;

                        case "area":
                            var areas = AreaHelper.GetAreaIdsFromCodeCommaString(filter[1], dc);
                            if (areas.Any())
                                data = data.Where(a => includeFilter ? (a.AreaId != null ? areas.Contains((int)a.AreaId) : false) : (a.AreaId != null ? !areas.Contains((int)a.AreaId) : true));
                            break;

                        case "supplier":
                            var suppliers = SupplierHelper.GetSupplierIdsFromCodeCommaString(filter[1], dc);
                            if (suppliers.Any())
                                data = data.Where(a => includeFilter ? (a.SupplierId != null ? suppliers.Contains((int)a.SupplierId) : false) : (a.SupplierId != null ? !suppliers.Contains((int)a.SupplierId) : true));
                            break;

                        // The include flag is not used here, nor for account sale and broker, and
                        // "cash sale&&Yes$$account sale&&Yes" matches no order.
                        case "cash sale":
                            if (filter[1] == "Yes")
                                data = data.Where(a => a.CashSale == true);
                            else
                                data = data.Where(a => a.CashSale == false);
                            break;

                        case "account sale":
                            if (filter[1] == "Yes")
                                data = data.Where(a => a.CashSale == false);
                            else
                                data = data.Where(a => a.CashSale == true);
                            break;

                        // AccountId is cast without a null check because the base filter
                        // guarantees it is set. The address filter below works the same way.
                        case "account":
                            var accounts = AccountHelper.GetAccountIdsFromCodeCommaString(filter[1], dc);
                            if (accounts.Any())
                                data = data.Where(a => includeFilter ? accounts.Contains((int)a.AccountId) : !accounts.Contains((int)a.AccountId));
                            break;

                        case "address":
                            var address = AddressHelper.GetAddressIdsFromCodeCommaString(filter[1], dc);
                            if (address.Any())
                                data = data.Where(a => includeFilter ? address.Contains((int)a.AddressId) : !address.Contains((int)a.AddressId));
                            break;

                        // a.Account is read without testing AccountId, again relying on the base
                        // filter. An account without a PriceGroupId is dropped in include mode and
                        // kept in exclude mode.
                        case "price group":
                            var priceGroups = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filter[1], dc);
                            if (priceGroups.Any())
                                data = data.Where(a => includeFilter ? (a.Account.PriceGroupId != null ? priceGroups.Contains((int)a.Account.PriceGroupId) : false) : (a.Account.PriceGroupId != null ? !priceGroups.Contains((int)a.Account.PriceGroupId) : true));
                            break;

                        case "broker":
                            if (filter[1] == "Yes")
                                data = data.Where(a => a.Account.Broker == true);
                            else
                                data = data.Where(a => a.Account.Broker == false);
                            break;

                        // An order with no Product is dropped in both modes.
                        case "product group":
                            var productGroups = ProductTypeHelper.GetProductGroupIdsFromCodeCommaString(filter[1], dc);
                            if (productGroups.Any())
                                data = data.Where(a => a.Product != null && (includeFilter ? (a.Product.ProductTypeId != null ? productGroups.Contains((int)a.Product.ProductTypeId) : false) : (a.Product.ProductTypeId != null ? !productGroups.Contains((int)a.Product.ProductTypeId) : true)));
                            break;

                        // An order whose Address is null is dropped in both modes, as is an order
                        // with no outlet under the location filter below.
                        case "address type":
                            var addressTypes = AddressTypeHelper.GetAddressTypeIdsFromCodeCommaString(filter[1], dc);
                            if (addressTypes.Any())
                                data = data.Where(a => a.Address != null && (includeFilter ? (a.Address.AddressTypeId != null ? addressTypes.Contains((int)a.Address.AddressTypeId) : false) : (a.Address.AddressTypeId != null ? !addressTypes.Contains((int)a.Address.AddressTypeId) : true)));
                            break;

                        case "location":
                            var locations = LocationHelper.GetLocationIdsFromCodeCommaString(filter[1], dc);
                            if (locations.Any())
                                data = data.Where(a => a.Outlet != null && (includeFilter ? (a.Outlet.LocationId != null ? locations.Contains((int)a.Outlet.LocationId) : false) : (a.Outlet.LocationId != null ? !locations.Contains((int)a.Outlet.LocationId) : true)));
                            break;

                        // No empty check is needed here because filter[1] was checked above. The
                        // pattern is lowercased once, and a null Name drops the order in both
                        // modes, so exclude mode also removes orders whose account has no name.
                        case "account name like":
                            var accountNameLike = filter[1].ToLower();
                            data = data.Where(a => a.Account.Name != null && (includeFilter ? a.Account.Name.ToLower().Contains(accountNameLike) : !a.Account.Name.ToLower().Contains(accountNameLike)));
                            break;

                        // A null DeliveryAddressName drops the order in both modes. Otherwise the
                        // match is a case-insensitive substring test.
                        case "address name like":
                            var addressNameLike = filter[1].ToLower();
                            data = data.Where(a => a.DeliveryAddressName != null && (includeFilter ? a.DeliveryAddressName.ToLower().Contains(addressNameLike) : !a.DeliveryAddressName.ToLower().Contains(addressNameLike)));
                            break;
                    }
                }
            }

            // Returned without running; each caller adds its projection and runs it. Every call
            // repeats the exclusion and code lookups.
            return data;
        }
    }

}
