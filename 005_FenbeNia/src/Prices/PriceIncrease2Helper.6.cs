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
            List<MaterialOrderIncreaseData> returnArray = new List<MaterialOrderIncreaseData> { };

            // Initial filtering
            var accountIds = GetAccountExclusionList(dc);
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
                data = data.Where(a => a.MaterialJobItems.Any(j => !j.Deleted && j.MaterialJob.Status != 4 && (j.MaterialJob.Date > DateTime.Now.AddMonths(-2))));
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
                string[] filter = filterString.Split(new string[] { "&&" }, StringSplitOptions.None);
                // Declared inside the loop so each deferred Where captures its own value. Hoisting
                // it would make every earlier filter use the last entry's flag when the query
                // runs.
                Boolean includeFilter = true;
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
                                var products = ProductHelper.GetProductIdsFromCodeCommaString(filter[1], dc);
                                // If no codes resolve to ids, the filter is skipped entirely
                                // rather than matching nothing. In include mode lines with no id
                                // are dropped; in exclude mode they are kept.
                                if (products.Any())
                                    data = data.Where(a => includeFilter ? (a.ProductId != null ? products.Contains((int)a.ProductId) : false) : (a.ProductId != null ? !products.Contains((int)a.ProductId) : true));
                                break;

                            case "outlet":
                                var outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filter[1], dc);
                                if (outlets.Any())
                                    data = data.Where(a => includeFilter ? (a.OutletId != null ? outlets.Contains((int)a.OutletId) : false) : (a.OutletId != null ? !outlets.Contains((int)a.OutletId) : true));
                                break;

                            case "zone":
                                var zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filter[1], dc);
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

                            case "account sale":
                                // This is the inverse of "cash sale": "Yes" keeps lines where
                                // CashSale is false.
                                if (filter[1] == "Yes")
                                    data = data.Where(a => a.MaterialOrder.CashSale == false);
                                else
                                    data = data.Where(a => a.MaterialOrder.CashSale == true);
                                break;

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

                            case "price group":
                                var priceGroups = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filter[1], dc);
                                // Lines without an account or price group are dropped when
                                // including and kept when excluding.
                                if (priceGroups.Any())
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.AccountId != null && a.MaterialOrder.Account.PriceGroupId != null ? priceGroups.Contains((int)a.MaterialOrder.Account.PriceGroupId) : false) : (a.MaterialOrder.AccountId != null && a.MaterialOrder.Account.PriceGroupId != null ? !priceGroups.Contains((int)a.MaterialOrder.Account.PriceGroupId) : true));
                                break;

                            case "broker":
                                // As with "cash sale", only "Yes" matches, and the include flag is
                                // not used.
                                if (filter[1] == "Yes")
                                    data = data.Where(a => a.MaterialOrder.Account.Broker == true);
                                else
                                    data = data.Where(a => a.MaterialOrder.Account.Broker == false);
                                break;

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

                            case "location":
                                var locations = LocationHelper.GetLocationIdsFromCodeCommaString(filter[1], dc);
                                // Lines with no Outlet are dropped in both modes.
                                if (locations.Any())
                                    data = data.Where(a => a.Outlet != null && (includeFilter ? (a.Outlet.LocationId != null ? locations.Contains((int)a.Outlet.LocationId) : false) : (a.Outlet.LocationId != null ? !locations.Contains((int)a.Outlet.LocationId) : true)));
                                break;

                            case "account name like":
                                var accountNameLike = filter[1];
                                // This is a case-insensitive substring match. Lines with no
                                // account or name are dropped in exclude mode too, unlike the id
                                // filters.
                                if (!string.IsNullOrEmpty(accountNameLike))
                                    data = data.Where(a => includeFilter ? (a.MaterialOrder.Account != null && a.MaterialOrder.Account.Name != null ? a.MaterialOrder.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false) : (a.MaterialOrder.Account != null && a.MaterialOrder.Account.Name != null ? !a.MaterialOrder.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false));
                                break;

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

            return returnArray;
        }

    }

}
