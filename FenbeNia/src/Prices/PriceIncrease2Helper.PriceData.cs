/*
 * Builds the list of current prices that a price-update entry applies to, for display or
 * processing as SkipPriceIncreaseData rows. GetPriceData loads the latest prices and first drops
 * rows for accounts and addresses on the global exclusion lists. It then splits the rows into
 * tonnage-surcharge and ordinary prices according to the entry's Type. Next it applies the entry's
 * encoded filter string one clause at a time, each clause narrowing the list left by the one
 * before it. The survivors are finally projected into flat rows, with one price-group code lookup
 * per row against the same data context.
 */
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;


using System.Net.Http;
using System.Net.Http.Headers;
using System.Data.Linq.SqlClient;
using Zalronia.Core;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Returns an empty list when no price survives the exclusions and the tonnage split. In
        /// that case Filters is never split, so a null Filters value only throws when rows remain.
        /// </summary>
        public static List<SkipPriceIncreaseData> GetPriceData(PriceUpdate2 priceEntry, string user, ZalroniaDataContext dc)
        {
            List<SkipPriceIncreaseData> reVal = new List<SkipPriceIncreaseData>();
            bool PriceBandingBool = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc), defaultValue: false);
            // Materialised with ToList so every later Where runs in memory on the already reduced
            // list. This also lets the filter lambdas call helpers that a database query could not
            // translate.
            var latestPrices = PriceHelper.GetLatestPrices(new PriceHelper.LatestPricesArgs(), dc).ToList();
            var accountExclusionList = GetAccountExclusionList(dc);
            var addressExclusionList = GetAddressExclusionList(dc);
            // The exclusion lists are applied before the entry's own filters, so no inclusion
            // clause can bring an excluded account or address back. Rows with no AccountId or
            // AddressId are never removed by these lists.
            if (accountExclusionList.Any())
            {
                latestPrices = latestPrices.Where(a => a.AccountId.HasValue ? !accountExclusionList.Contains(a.AccountId.Value) : true).ToList();
            }
            if (addressExclusionList.Any())
            {
                latestPrices = latestPrices.Where(a => a.AddressId.HasValue ? !addressExclusionList.Contains(a.AddressId.Value) : true).ToList();
            }
            // This is an exact, case-sensitive match on two Type values. Any other Type, including
            // null, keeps only the non-tonnage prices, so every row ends up in exactly one of the
            // two groups.
            if (priceEntry.Type == "Skip Tonnages" || priceEntry.Type == "Trade Pay By Weights")
            {
                latestPrices = latestPrices.Where(a => a.TonnageSurcharge).ToList();
            }
            else
            {
                latestPrices = latestPrices.Where(a => a.TonnageSurcharge == false).ToList();
            }
            if (latestPrices.Any())
            {
                // Filters holds clauses separated by "$$", and each clause has the form
                // name&&value or name&&value&&flag. For example, "zone&&Z1$$product&&P2&&false"
                // first keeps rows in zone Z1, then removes product P2 from that result. Because
                // clauses apply in sequence, they combine as AND.
                var filtersSplit = priceEntry.Filters.Split(new[] { "$$" }, StringSplitOptions.None);
                foreach (var filter in filtersSplit)
                {
                    var filterItems = filter.Split(new[] { "&&" }, StringSplitOptions.None);

                    // Inclusion defaults to true when a clause has no third part or has more than
                    // three parts. In the second case, any parts after the value are ignored.
                    bool inclusion = true;
                    if (filterItems.Length == 3)
                    {
                        // Convert.ToBoolean accepts only "True" or "False" in any letter case,
                        // with surrounding whitespace allowed. Any other flag text throws a
                        // FormatException and aborts the whole call.
                        inclusion = Convert.ToBoolean(filterItems[2]);
                    }
                    // A clause with no "&&", or with an empty value, is skipped entirely. An empty
                    // trailing clause after a final "$$" is therefore harmless.
                    if (filterItems.Length >= 2 && !string.IsNullOrEmpty(filterItems[1]))
                    {
                        // Clause names are matched in lower case, so "Product" and "PRODUCT"
                        // behave the same. An unrecognised name matches no case and leaves the
                        // list unchanged.
                        switch (filterItems[0].ToLower())
                        {
                            case "product":
                                var products = ProductHelper.GetProductIdsFromCodeCommaString(filterItems[1], dc);
                                // If no ids resolve from the value, the clause is dropped rather
                                // than applied. An inclusion clause with unknown codes therefore
                                // keeps every row instead of none.
                                if (products.Any())
                                {
                                    if (inclusion)
                                    {
                                        // In inclusion mode, a row whose id is null can never
                                        // match and is dropped. In exclusion mode below, a row
                                        // with a null id is kept. Every id-based case that follows
                                        // uses this same null rule.
                                        latestPrices = latestPrices.Where(a => a.ProductId.HasValue ? products.Contains(a.ProductId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.ProductId.HasValue ? !products.Contains(a.ProductId.Value) : true).ToList();
                                    }
                                }
                                break;

                            case "waste type":
                                // This case resolves its codes with the same lookup as the product
                                // case, then compares the resulting ids against WasteTypeId.
                                var wasteTypes = ProductHelper.GetProductIdsFromCodeCommaString(filterItems[1], dc);
                                if (wasteTypes.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.WasteTypeId.HasValue ? wasteTypes.Contains(a.WasteTypeId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.WasteTypeId.HasValue ? !wasteTypes.Contains(a.WasteTypeId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "outlet":
                                var outlets = OutletHelper.GetOutletIdsFromCodeCommaString(filterItems[1], dc);
                                if (outlets.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.OutletId.HasValue ? outlets.Contains(a.OutletId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.OutletId.HasValue ? !outlets.Contains(a.OutletId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "zone":
                                var zones = ZoneHelper.GetZoneIdsFromCodeCommaString(filterItems[1], dc);
                                if (zones.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.ZoneId.HasValue ? zones.Contains(a.ZoneId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.ZoneId.HasValue ? !zones.Contains(a.ZoneId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "unit":
                                // Unit codes are looked up by their exact code.
                                var units = UnitOfSaleHelper.GetUnitIdsFromCodeCommaString(filterItems[1], dc);
                                if (units.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.UnitId.HasValue ? units.Contains(a.UnitId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.UnitId.HasValue ? !units.Contains(a.UnitId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "supplier":
                                var suppliers = SupplierHelper.GetSupplierIdsFromCodeCommaString(filterItems[1], dc);
                                if (suppliers.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.SupplierId.HasValue ? suppliers.Contains(a.SupplierId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.SupplierId.HasValue ? !suppliers.Contains(a.SupplierId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "cash sale":
                                // The cash-sale and account-sale cases ignore the inclusion flag
                                // and compare the value case-sensitively. Any value other than
                                // exactly "Yes", such as "yes" or "No", takes the else branch.
                                if (filterItems[1] == "Yes")
                                {
                                    latestPrices = latestPrices.Where(a => a.CashSalesAc == true).ToList();
                                }
                                else
                                {
                                    latestPrices = latestPrices.Where(a => a.CashSalesAc == false).ToList();
                                }
                                break;
                            case "account sale":
                                // This is the mirror of the cash-sale case: "Yes" keeps non-cash
                                // rows, and anything else keeps cash rows.
                                if (filterItems[1] == "Yes")
                                {
                                    latestPrices = latestPrices.Where(a => a.CashSalesAc == false).ToList();
                                }
                                else
                                {
                                    latestPrices = latestPrices.Where(a => a.CashSalesAc == true).ToList();
                                }
                                break;
                            case "account":
                                var accounts = AccountHelper.GetAccountIdsFromCodeCommaString(filterItems[1], dc);
                                // The account filter runs after the account exclusion list has
                                // been applied, so it can only narrow rows that already survived
                                // that list.
                                if (accounts.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.AccountId.HasValue ? accounts.Contains(a.AccountId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.AccountId.HasValue ? !accounts.Contains(a.AccountId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "address":
                                var address = AddressHelper.GetAddressIdsFromCodeCommaString(filterItems[1], dc);
                                // The lookup result is named address but holds the resolved
                                // address ids, which are compared against AddressId.
                                if (address.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.AddressId.HasValue ? address.Contains(a.AddressId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.AddressId.HasValue ? !address.Contains(a.AddressId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "price group":
                                var priceGroups = PriceGroupHelper.GetPriceGroupIdsFromCodeCommaString(filterItems[1], dc);
                                if (priceGroups.Any())
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.PriceGroupId.HasValue ? priceGroups.Contains(a.PriceGroupId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.PriceGroupId.HasValue ? !priceGroups.Contains(a.PriceGroupId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "product group":
                                var productGroups = ProductTypeHelper.GetProductGroupIdsFromCodeCommaString(filterItems[1], dc);
                                if (productGroups.Any())
                                {
                                    if (inclusion)
                                    {
                                        // Product-group ids are compared against the row's
                                        // ProductTypeId.
                                        latestPrices = latestPrices.Where(a => a.ProductTypeId.HasValue ? productGroups.Contains(a.ProductTypeId.Value) : false).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.ProductTypeId.HasValue ? !productGroups.Contains(a.ProductTypeId.Value) : true).ToList();
                                    }
                                }
                                break;
                            case "system level":
                                // "Yes" keeps prices attached to neither an account nor an
                                // address. Any other value keeps prices that have at least one of
                                // the two, and the inclusion flag is not used.
                                if (filterItems[1] == "Yes")
                                {
                                    latestPrices = latestPrices.Where(a => a.AccountId.HasValue==false && a.AddressId.HasValue==false).ToList();
                                }
                                else
                                {
                                    latestPrices = latestPrices.Where(a => a.AccountId.HasValue || a.AddressId.HasValue).ToList();
                                }
                                break;
                            case "account name like":
                                var accountNameLike = filterItems[1];
                                if (!string.IsNullOrEmpty(accountNameLike))
                                {
                                    if (inclusion)
                                    {
                                        // This is a case-insensitive substring match done by
                                        // lower-casing both sides. For example, the value "brick"
                                        // matches the name "Bricks Ltd".
                                        latestPrices = latestPrices.Where(a => a.Account_Name != null ? a.Account_Name.ToLower().Contains(accountNameLike.ToLower()) : false).ToList();

                                    }
                                    else
                                    {
                                        // In exclusion mode a row with a null Account_Name is also
                                        // dropped, so both modes remove rows that have no name.
                                        // The address-name case below follows the same rule.
                                        latestPrices = latestPrices.Where(a => a.Account_Name != null ? !a.Account_Name.ToLower().Contains(accountNameLike.ToLower()): false).ToList();

                                    }
                                }
                                break;
                            case "address name like":
                                var addressNameLike = filterItems[1];
                                if (!string.IsNullOrEmpty(addressNameLike))
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.Address_Name != null ? a.Address_Name.ToLower().Contains(addressNameLike.ToLower()) : false).ToList();

                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.Address_Name != null ? !a.Address_Name.ToLower().Contains(addressNameLike.ToLower()) : false).ToList();

                                    }
                                }
                                break;
                            case "broker":
                                // Broker is nullable, and a null value counts as not a broker.
                                // "Yes" with the exclusion flag and any other value with the
                                // inclusion flag both select the same rows.
                                if (filterItems[1] == "Yes")
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.Broker == true).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.Broker == false || !a.Broker.HasValue).ToList();
                                    }
                                    
                                }
                                else
                                {
                                    if (inclusion)
                                    {
                                        latestPrices = latestPrices.Where(a => a.Broker == false || !a.Broker.HasValue).ToList();
                                    }
                                    else
                                    {
                                        latestPrices = latestPrices.Where(a => a.Broker == true).ToList();
                                    }
                                 
                                }
                                break;
                            // Unlike the other cases, this one has no lookup. The row's trimmed,
                            // lower-cased Activity_Code is searched for inside the filter value.
                            // With value "DEL,COL", the code " col " trims to "col" and is kept. A
                            // code of "EL" would also match, because the check is a substring
                            // test.
                            case "activity type":
                                if (inclusion)
                                {
                                    // An Activity_Code that is empty after trimming is a substring
                                    // of any value, so it is kept in inclusion mode. It is dropped
                                    // in exclusion mode.
                                    latestPrices = latestPrices.Where(a => a.Activity_Code != null && filterItems[1].ToLower().Contains(a.Activity_Code.Trim().ToLower())).ToList();

                                }
                                else
                                {
                                    // Rows with a null Activity_Code are removed in exclusion mode
                                    // as well as in inclusion mode.
                                    latestPrices = latestPrices.Where(a => a.Activity_Code != null && !filterItems[1].ToLower().Contains(a.Activity_Code.Trim().ToLower())).ToList();
                                }
                                break;
                        }
                    }
                }
            }
            // The projection runs once per surviving row. Dates become text through ToString on
            // their own types, and Acc_No, Product_Code and the other display fields are copied
            // across unchanged.
            reVal = latestPrices.Select(a => new SkipPriceIncreaseData()
            {
                Id = a.id,
                PriceCash = a.pricecash,
                PriceAccount = a.priceaccount,
                DateFrom = a.Start_Date.ToString(),
                DateTo = a.ToDate.ToString(),
                AccountNo = a.Acc_No,
                AccountName = a.Account_Name,
                AddressName = a.Address_Name,
                AddressLine1 = a.Address_Line1,
                Product = a.Product_Code,
                Zone = a.Zone,
                Outlet = a.Outlet,
                UnitOfSale = a.Unit,
                Supplier = a.Supplier,
                PriceGroup = PriceGroupHelper.GetPriceGroupCodeFromId(a.PriceGroupId, dc),
                WasteType = a.Waste_Type,
                MinPrice = a.MinPrice,
                MaxPrice = a.MaxPrice,
                CustOrderNo = a.CustomerOrderNo,
                HaulSell1 = a.HaulageSellBand1 ,
                HaulSell2 = a.HaulageSellBand2 ,
                HaulSell3 = a.HaulageSellBand3,
                HaulCost1 = a.HaulageCostBand1,
                HaulCost2 = a.HaulageCostBand2,
                HaulCost3 = a.HaulageCostBand3,

            }).ToList();

            // The list is fully materialised, so a caller can enumerate it after the data context
            // has been disposed.
            return reVal;
        }
    }
}
