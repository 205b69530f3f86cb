/*
 * Builds the row lists for a price-increase run: one method collects trade contract items and the
 * other collects zone rates, each filtered by the settings on a PriceUpdate2 entry. Both start
 * from a base query, add an optional start-date cut-off, then apply filter rows parsed from the
 * entry's Filters string, stacking one Where per recognised row. Each filter value is a comma list
 * of codes that a lookup helper turns into ids, using the same data context. The trade method also
 * drops excluded accounts and addresses and can demand pay-by-weight items or live price bands,
 * then maps the results into SkipTradeIncreaseData; the zone method maps sorted rates into
 * ZoneRateIncreaseData.
 */
using Zalronia.Core.Modules.Trade;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FenbeNia.Lookups.Products;
using FenbeNia.Lookups;
using FenbeNia.Lookups.Customers.Address;
using FenbeNia.Prices;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        #region Trade

        /// <summary>
        /// Returns one SkipTradeIncreaseData per matching trade contract item. The query stays
        /// deferred while filters are stacked, so nothing is read until the final ToList, and every
        /// condition is ANDed with the others. withTonnages keeps only pay-by-weight items.
        /// withPriceBands keeps only items with at least one non-deleted price banding.
        /// priceEntry.Filters must not be null, because it is split without a null check.
        /// </summary>
        public static List<SkipTradeIncreaseData> GetTradeOrderData
            (PriceUpdate2 priceEntry, bool withTonnages, bool withPriceBands, String user, ZalroniaDataContext dc)
        {
            List<SkipTradeIncreaseData> datumResults = new List<SkipTradeIncreaseData>();

            // Both exclusion lists are fetched once and used inside the query through Contains, so
            // an excluded account or address removes every item on its contracts.
            List<int> accountIds = GetAccountExclusionList(dc);
            List<int> addressIds = GetAddressExclusionList(dc);

            // The base set holds undeleted items on live contracts that have both an account and
            // an address. The HasValue checks come before the int casts so the exclusion lookups
            // never see a null id.
            var TradeOrder = dc.TradeContractItems.Where(a => a.Deleted == false
                && a.TradeContract != null
                    && a.TradeContract.Live == true
                    && a.TradeContract.AccountId.HasValue == true
                    && a.TradeContract.AddressId.HasValue == true
                    && accountIds.Contains(((int)a.TradeContract.AccountId)) == false
                    && addressIds.Contains(((int)a.TradeContract.AddressId)) == false
                    && (withTonnages ? a.PayByWeight == true : true));

            if (withPriceBands)
            {
                // An item whose price bandings are all deleted counts as having none and is
                // dropped.
                TradeOrder = TradeOrder.Where(o=> o.PriceBandings.Any(pb=>pb.Deleted==false));
            }

            #region Orders greater than date
            // The cut-off is inclusive and tests the contract's StartDate, not the item's own
            // dates; with no date set, contracts of any age stay in.
            if (priceEntry.OrdersGreaterThanDate.HasValue)
            {
                TradeOrder = TradeOrder
                    .Where(a => a.TradeContract.StartDate >= priceEntry.OrdersGreaterThanDate);
            }
            #endregion

            #region Filters
            // Filters holds rows split by "$$", and each row holds name, value and an optional
            // include flag split by "&&". For example, "Zone&&Z1,Z2$$Cash
            // Sale&&Yes$$Product&&SK8&&False" keeps items in zones Z1 or Z2 on cash-sale accounts,
            // then drops product SK8. An empty Filters string gives one empty row, which the
            // length check below skips.
            string[] filters = priceEntry.Filters.Split(new string[] { "$$" }, StringSplitOptions.None);

            foreach (String filterRow in filters)
            {
                String[] filterParts = filterRow.Split(new string[] { "&&" }, StringSplitOptions.None);

                // A row with no third part is an include filter. The variable is declared inside
                // the loop, so each deferred Where lambda captures its own row's flag, not the
                // last one.
                Boolean includeFilter = true;
                if (filterParts.Length == 3)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                    // FormatException on any other text, which stops the whole method.
                    includeFilter = Convert.ToBoolean(filterParts[2]);
                }

                // Rows with no value part, or with an empty value, add no condition.
                if (filterParts.Length >= 2 && !String.IsNullOrEmpty(filterParts[1]))
                {
                    // Names match case-insensitively through ToLower. An unrecognised name falls
                    // through the switch with no effect.
                    switch (filterParts[0].ToLower())
                    {
                        case "product":
                            // If no code in the value resolves to an id, the list is empty and no
                            // condition is added, so an unknown code leaves the set as it was.
                            // When ids exist, include mode drops items with no product, while
                            // exclude mode keeps them. Most id-list cases below follow the same
                            // pattern.
                            List<int> products = ProductHelper.GetProductIdsFromCodeCommaString(filterParts[1], dc);

                            if (products.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.ProductId.HasValue ? products.Contains(a.ProductId.Value) : false) : (a.ProductId.HasValue ? !products.Contains(a.ProductId.Value) : true));

                            break;

                        case "waste type":
                            // Waste type codes are resolved with the product lookup, so they are
                            // matched as product ids against WasteTypeId.
                            List<int> wasteTypes = ProductHelper.GetProductIdsFromCodeCommaString(filterParts[1], dc);

                            if (wasteTypes.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.WasteTypeId.HasValue ? wasteTypes.Contains(a.WasteTypeId.Value) : false) : (a.WasteTypeId.HasValue ? !wasteTypes.Contains(a.WasteTypeId.Value) : true));

                            break;

                        case "outlet":

                            List<int> outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filterParts[1], dc);

                            if (outlets.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.OutletId.HasValue ? outlets.Contains(a.OutletId.Value) : false) : (a.OutletId.HasValue ? !outlets.Contains(a.OutletId.Value) : true));
                            break;

                        case "zone":

                            List<int> zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filterParts[1], dc);

                            if (zones.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.ZoneId.HasValue ? zones.Contains(a.ZoneId.Value) : false) : (a.ZoneId.HasValue ? !zones.Contains(a.ZoneId.Value) : true));

                            break;

                        case "area":

                            // The area comes from the contract's delivery address, not from the
                            // item.
                            var areas = AreaHelper.GetAreaIdsFromCodeCommaString(filterParts[1], dc);

                            if (areas.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.TradeContract.Address.AreaId.HasValue ? areas.Contains(a.TradeContract.Address.AreaId.Value) : false) : (a.TradeContract.Address.AreaId.HasValue ? !areas.Contains(a.TradeContract.Address.AreaId.Value) : true));

                            break;

                        case "unit":

                            var units = UnitOfSaleHelper.GetUnitIdsFromCodeCommaString(filterParts[1], dc, true);

                            if (units.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.UnitOfSaleId.HasValue ? units.Contains(a.UnitOfSaleId.Value) : false) : (a.UnitOfSaleId.HasValue ? !units.Contains(a.UnitOfSaleId.Value) : true));

                            break;

                        case "supplier":

                            // The supplier is taken from the contract, not from the item.
                            var suppliers = SupplierHelper.GetSupplierIdsFromCodeCommaString(filterParts[1], dc);

                            if (suppliers.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.TradeContract.SupplierId.HasValue ? suppliers.Contains(a.TradeContract.SupplierId.Value) : false) : (a.TradeContract.SupplierId.HasValue ? !suppliers.Contains(a.TradeContract.SupplierId.Value) : true));

                            break;

                        case "cash sale":

                            // Only the exact text "Yes" selects cash-sale accounts; any other
                            // value, such as "yes" or "No", selects non-cash accounts. The include
                            // flag is ignored in this case and in the other Yes/No cases.
                            if (filterParts[1] == "Yes")
                            {
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account.CashSalesAc == true);
                            }
                            else
                            {
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account.CashSalesAc == false);
                            }

                            break;

                        case "account sale":

                            // This is the mirror of "cash sale": "Yes" keeps accounts whose
                            // CashSalesAc is false.
                            if (filterParts[1] == "Yes")
                            {
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account.CashSalesAc == false);
                            }
                            else
                            {
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account.CashSalesAc == true);
                            }

                            break;

                        case "account":

                            var accounts = AccountHelper.GetAccountIdsFromCodeCommaString(filterParts[1], dc);

                            if (accounts.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.TradeContract.AccountId.HasValue ? accounts.Contains(a.TradeContract.AccountId.Value) : false) : (a.TradeContract.AccountId.HasValue ? !accounts.Contains(a.TradeContract.AccountId.Value) : true));

                            break;

                        case "address":

                            var address = AddressHelper.GetAddressIdsFromCodeCommaString(filterParts[1], dc);

                            if (address.Any())
                                TradeOrder = TradeOrder.Where(a => includeFilter ? (a.TradeContract.AddressId.HasValue ? address.Contains(a.TradeContract.AddressId.Value) : false) : (a.TradeContract.AddressId.HasValue ? !address.Contains(a.TradeContract.AddressId.Value) : true));

                            break;

                        case "price group":
                            

                            var priceGroups = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filterParts[1], dc);

                            // Items whose contract has no account are dropped in both include and
                            // exclude mode. The product group, address type and location cases
                            // below do the same with their own navigation property.
                            if (priceGroups.Any())
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account != null && (includeFilter ? (a.TradeContract.Account.PriceGroupId.HasValue ? priceGroups.Contains(a.TradeContract.Account.PriceGroupId.Value) : false) : (a.TradeContract.Account.PriceGroupId.HasValue ? !priceGroups.Contains(a.TradeContract.Account.PriceGroupId.Value) : true)));

                            break;


                        case "broker":

                            if (filterParts[1] == "Yes")
                            {
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account.Broker == true);
                            }
                            else
                            {
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Account.Broker == false);
                            }

                            break;

                        case "product group":
                            // Product group codes resolve to ids that are compared with the
                            // product's ProductTypeId.
                            var productGroups = ProductTypeHelper.GetProductGroupIdsFromCodeCommaString(filterParts[1], dc);

                            if (productGroups.Any())
                                TradeOrder = TradeOrder.Where(a => a.Product != null && (includeFilter ? (a.Product.ProductTypeId.HasValue ? productGroups.Contains(a.Product.ProductTypeId.Value) : false) : (a.Product.ProductTypeId.HasValue ? !productGroups.Contains(a.Product.ProductTypeId.Value) : true)));

                            break;

                        case "address type":
                            var addressTypes = AddressTypeHelper.GetAddressTypeIdsFromCodeCommaString(filterParts[1], dc);

                            if (addressTypes.Any())
                                TradeOrder = TradeOrder.Where(a => a.TradeContract.Address != null && (includeFilter ? (a.TradeContract.Address.AddressTypeId.HasValue ? addressTypes.Contains(a.TradeContract.Address.AddressTypeId.Value) : false) : (a.TradeContract.Address.AddressTypeId.HasValue ? !addressTypes.Contains(a.TradeContract.Address.AddressTypeId.Value) : true)));

                            break;


                        case "location":
                            var locations = LocationHelper.GetLocationIdsFromCodeCommaString(filterParts[1], dc);

                            if (locations.Any())
                                TradeOrder = TradeOrder.Where(a => a.Outlet != null && (includeFilter ? (a.Outlet.LocationId.HasValue ? locations.Contains(a.Outlet.LocationId.Value) : false) : (a.Outlet.LocationId.HasValue ? !locations.Contains(a.Outlet.LocationId.Value) : true)));

                            break;


                        case "frequency":
                            // Frequency codes are compared with the contract's InvoiceTypeId, not
                            // with the item's Frequency field.
                            var frequencys = TradeContractHelper.GetFrequencyIdsFromCodeCommaString(filterParts[1], dc);

                            if (frequencys.Any())
                                TradeOrder = TradeOrder.Where(a => a.TradeContract != null && (includeFilter ? (a.TradeContract.InvoiceTypeId.HasValue ? frequencys.Contains(a.TradeContract.InvoiceTypeId.Value) : false) : (a.TradeContract.InvoiceTypeId.HasValue ? !frequencys.Contains(a.TradeContract.InvoiceTypeId.Value) : true)));

                            break;

                        case "account name like":
                            // Matching is a case-insensitive substring test. For example, "smith"
                            // matches an account named "J SMITH LTD". Unlike the id filters,
                            // exclude mode also drops items whose account or name is null, because
                            // both branches return false when the name is missing.
                            String accountNameLike = filterParts[1];
                            if(!String.IsNullOrEmpty(accountNameLike))
                                TradeOrder = TradeOrder.Where(a => a.TradeContract != null
                                && (includeFilter ? (a.TradeContract.Account != null && a.TradeContract.Account.Name != null ? a.TradeContract.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false) : (a.TradeContract.Account != null && a.TradeContract.Account.Name != null ? !a.TradeContract.Account.Name.ToLower().Contains(accountNameLike.ToLower()) : false)));


                            break;

                        case "address name like":
                            // This uses the same substring test on the delivery address name. When
                            // that name is null, the item is dropped in both modes.
                            String addressNameLike = filterParts[1];
                            if (!String.IsNullOrEmpty(addressNameLike))
                                TradeOrder = TradeOrder.Where(a => a.TradeContract != null
                                && (includeFilter ? (a.TradeContract.Account != null && a.TradeContract.Address.Name != null ? a.TradeContract.Address.Name.ToLower().Contains(addressNameLike.ToLower()) : false) : (a.TradeContract.Account != null && a.TradeContract.Address.Name != null ? !a.TradeContract.Address.Name.ToLower().Contains(addressNameLike.ToLower()) : false)));


                            break;

                        case "self contained charge":

                            // "Yes" keeps items flagged as a self-contained charge, and any other
                            // value keeps those that are not flagged.
                            if (filterParts[1] == "Yes")
                            {
                                TradeOrder = TradeOrder.Where(a => a.SelfContainedCharge == true);
                            }
                            else
                            {
                                TradeOrder = TradeOrder.Where(a => a.SelfContainedCharge == false);
                            }

                            break;
                    }
                }
            }


            // ToList runs the query first, so the Select runs in memory as ordinary C#. That lets
            // it call ProductHelper.GetProductCode, which takes dc and runs once per row, along
            // with WorkOutFreq and Enum.GetName. Account number and name become "" when the
            // contract has no account id. The code fields for unit, zone, outlet and address type
            // become "" when the linked record is null, and so does PBWTimePeriod when it has no
            // value.
            datumResults = TradeOrder.ToList().Select(a => new SkipTradeIncreaseData
            {
                Id = a.Id,
                ContractNo = a.TradeContract.ContractNo,
                Created = a.Created,
                ContractStartDate = a.TradeContract.StartDate,
                ContractEndDate = a.TradeContract.EndDate,
                ContractFrequencyId = a.TradeContract.InvoiceTypeId,
                ContractItemStartDate = a.ScheduledDate,
                CashSale = a.TradeContract.Account.CashSalesAc,
                AccountNo = a.TradeContract.AccountId.HasValue? a.TradeContract.Account.AccountNo: "",
                AccountName = a.TradeContract.AccountId.HasValue? a.TradeContract.Account.Name: "",
                DeliveryAddressName = a.TradeContract.Address.Name,
                DeliveryAddressLine1 = a.TradeContract.Address.Line1,
                DeliveryAddressLine2 = a.TradeContract.Address.Line2,
                DeliveryAddressLine3 = a.TradeContract.Address.Line3,
                DeliveryAddressLine4 = a.TradeContract.Address.Town,
                DeliveryAddressPostcode = a.TradeContract.Address.Postcode,
                Product = a.ProductId.HasValue? a.Product.Code: "",
                WasteType =  ProductHelper.GetProductCode( a.WasteTypeId,dc) ,
                Unit = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                Zone = a.Zone != null ? a.Zone.Code : "",
                Outlet = a.Outlet != null ? a.Outlet.Code : "",
                CustOrderNo = a.CustomerOrderNo,
                UnitPrice = a.PricePerUnit,
                UnitPriceOverride = a.OverridePricePerUnit,
                Frequency = a.Frequency,
                FrequencyOverride = TradeContractHelper.WorkOutFreq(a.OverridePricePerUnitFrequency.ToString()),
                Broker = a.TradeContract.Account.Broker,
                AddressType = a.TradeContract.Address.AddressType != null ? a.TradeContract.Address.AddressType.Code : "",

                PayByWeight       = a.PayByWeight,
                PBWRate           = a.PBWRate,
                PBWAbove          = a.PBWAbove,
                PBWTimePeriod     = a.PBWTimePeriod.HasValue ? Enum.GetName(typeof(PBWTimePeriod), a.PBWTimePeriod) : "",
                MaxPrice          = a.MaxPrice
            }).ToList();

            #endregion
            return datumResults;
        }
        #endregion

        #region Zone Rate

        /// <summary>
        /// Returns undeleted zone rates as ZoneRateIncreaseData, sorted by zone, outlet and
        /// from-date. It uses the same date cut-off and the same filter-row format as the trade
        /// method. priceEntry.Filters must not be null here either.
        /// </summary>
        public static List<ZoneRateIncreaseData> GetZoneRateData
            (PriceUpdate2 priceEntry, String user, ZalroniaDataContext dc)
        {
            List<ZoneRateIncreaseData> datumResults = new List<ZoneRateIncreaseData>();

            var zoneRates = dc.ZoneRates.Where(a => a.Deleted == false);

            #region Orders greater than date
            if (priceEntry.OrdersGreaterThanDate.HasValue)
            {
                // The cut-off is inclusive and applies to the rate's own FromDate.
                zoneRates = zoneRates
                    .Where(a => a.FromDate >= priceEntry.OrdersGreaterThanDate);
            }
            #endregion

            #region Filters
            // Rows are parsed as in the trade method. Only "zone", "outlet" and "supplier" have an
            // effect here, so other names in a shared Filters string are ignored.
            string[] filters = priceEntry.Filters.Split(new string[] { "$$" }, StringSplitOptions.None);

            foreach (String filterRow in filters)
            {
                String[] filterParts = filterRow.Split(new string[] { "&&" }, StringSplitOptions.None);

                Boolean includeFilter = true;
                if (filterParts.Length == 3)
                {
                    includeFilter = Convert.ToBoolean(filterParts[2]);
                }

                if (filterParts.Length >= 2 && !String.IsNullOrEmpty(filterParts[1]))
                {
                    switch (filterParts[0].ToLower())
                    {
                        case "zone":
                            List<int> zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filterParts[1], dc);

                            // Include mode drops rates with no zone, while exclude mode keeps
                            // them. An empty id list adds no condition.
                            if (zones.Any())
                                zoneRates = zoneRates.Where(a => includeFilter ? (a.ZoneId.HasValue ? zones.Contains(a.ZoneId.Value) : false) : (a.ZoneId.HasValue ? !zones.Contains(a.ZoneId.Value) : true));

                            break;

                        case "outlet":

                            List<int> outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filterParts[1], dc);

                            if (outlets.Any())
                                zoneRates = zoneRates.Where(a => includeFilter ? (a.OutletId.HasValue ? outlets.Contains(a.OutletId.Value) : false) : (a.OutletId.HasValue ? !outlets.Contains(a.OutletId.Value) : true));
                            break;

                        case "supplier":

                            var suppliers = SupplierHelper.GetSupplierIdsFromCodeCommaString(filterParts[1], dc);

                            // Supplier codes are compared with the rate's HaulierId, and the
                            // output's Haulier column reads the Supplier navigation property.
                            if (suppliers.Any())
                                zoneRates = zoneRates.Where(a => includeFilter ? (a.HaulierId.HasValue ? suppliers.Contains(a.HaulierId.Value) : false) : (a.HaulierId.HasValue ? !suppliers.Contains(a.HaulierId.Value) : true));

                            break;
                    }
                }
            }


            // Sorting happens inside the query before projection, so rows with equal zone and
            // outlet come out by ascending FromDate. The date and pay code are turned into text
            // for the output rows, and the Buy columns are taken from Cost1 to Cost3.
            datumResults = zoneRates.OrderBy(a => a.ZoneId).ThenBy(a => a.OutletId).ThenBy(a => a.FromDate).Select
                (
                    a => new ZoneRateIncreaseData
                    {
                        Id = a.Id,
                        Zone = a.Zone != null ? a.Zone.Code : "",
                        Outlet = a.Outlet != null ? a.Outlet.Code : "",
                        Haulier = a.Supplier != null ? a.Supplier.Code : "",
                        DateFrom = a.FromDate.ToString(),
                        PayCode = a.PayCode.ToString(),
                        VehicleType = a.VehicleType != null ? a.VehicleType.Code : "",
                        Sell1 = a.Sell1,
                        Sell2 = a.Sell2,
                        Sell3 = a.Sell3,
                        Buy1 = a.Cost1,
                        Buy2 = a.Cost2,
                        Buy3 = a.Cost3
                    }
                ).ToList();

            #endregion
            return datumResults;
        }
        #endregion
    }

}
