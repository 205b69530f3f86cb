/*
 * Builds CSV downloads for a PriceUpdate2 record and sends each one to the browser as an
 * attachment. ExportPriceEntryRun loads the update and merges its filter groups. It then picks a
 * column layout from the update's Type and TargetType, fetches rows through the partial class's
 * Get...Data methods, and writes one header record followed by one record per row, with optional
 * price band blocks. ExportPriceRunItems hands the row writing to PriceIncrease2ExportHelper
 * append methods chosen by type, then adds either the skip order charge items or the standard
 * items. Both methods build the whole CsvBuilder in memory first, then clear the response, set
 * Windows-1252 and text/csv, write the text and end the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Exports the rows that the price update with this id selects, in a layout that depends on
        /// the update's Type and, for most types, on whether TargetType is "order". The user and
        /// data context are passed through to the data methods. An id with no match still produces
        /// a download, which then holds no records.
        /// </summary>
        public static void ExportPriceEntryRun(HttpContext context, int id, string user, ZalroniaDataContext dc)
        {
            // Collects every record in memory; nothing reaches the response until the CsvBuilder
            // is complete at the end of the method.
            var csv = new CsvBuilder();

            // FirstOrDefault yields null when no PriceUpdate2 has this id, and the whole export
            // block below is then skipped.
            PriceUpdate2 price = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);
            if (price != null)
            {
                //Combine individual layers together
                price.Filters = CombineFilterGroups(price.Filters);

                // Type is compared case-sensitively with exact strings, so a value such as "skip"
                // or an unknown type matches no branch and the file stays empty.
                if (price.Type == "Skip")
                {
                    #region Skip
                    // TargetType is lowercased before the comparison, so "Order" and "ORDER" also
                    // take the order layout; any other value falls through to the price-record
                    // layout.
                    if (price.TargetType.ToLower() == "order")
                    {
                        // Columns are positional: this header has 24 entries and the record below
                        // supplies 24 values in the same order, so any column added or moved must
                        // change both lists together.
                        csv.AppendRecord("OrderId", "Order No", "Created", "CashSale", "Account No", "AccountName", "Address", "Address",
                            "Address", "Address", "Delivery", "Postcode", "Product", "WasteType", "Zone", "Outlet", "CustomerOrderNo", "DeliveryPrice", "ExchangePrice", "CollectionPrice", "WaitandLoadPrice"
                            , "RepositionPrice", "AddressType", "Broker");

                        // The skip branch passes false as the second argument, while the "Skip
                        // Tonnages" branch passes true to the same method.
                        var data = GetSkipOrderData(price, false, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.OrderNo, item.Created, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName,
                                item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode,
                                item.Product, item.WasteType, item.Zone, item.Outlet, item.CustOrderNo, item.DeliveryPrice, item.ExchangePrice, item.CollectionPrice, item.WaitandLoadPrice, item.RepPrice,
                                item.AddressType, item.Broker);
                        }
                    }
                    else
                    {
                        // This non-order skip layout has 18 columns, including Zone, Outlet,
                        // CustOrderNo and Min/MaxPrice, which the shorter 13-column layout used by
                        // the tonnage and trade branches leaves out.
                        csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product", "WasetType", "Zone", "Outlet", "Supplier", "Pricegroupd", "CustOrderNo", "MinPrice", "MaxPrice");

                        // The non-order branches all read their rows from GetPriceData, so only
                        // the chosen columns differ between types.
                        var data = GetPriceData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountName, item.AddressName, item.AddressLine1,
                                item.AddressPostcode, item.Product, item.WasteType, item.Zone, item.Outlet, item.Supplier, item.PriceGroup, item.CustOrderNo, item.MinPrice, item.MaxPrice);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Skip Tonnages")
                {
                    #region Skip
                    if (price.TargetType.ToLower() == "order")
                    {
                        // This is the same order layout as the plain skip export, but the last
                        // five columns carry tonnage values; the header's "WaitandLoadPrice"
                        // column stays in the fourth of those five positions and matches
                        // item.WaitandLoadPrice below.
                        csv.AppendRecord("OrderId", "Order No", "Created", "CashSale", "Account No", "AccountName", "Address", "Address",
                            "Address", "Address", "Delivery", "Postcode", "Product", "WasteType", "Zone", "Outlet", "CustomerOrderNo", "TonnageChargeValue", "TonnageOverTNS", "TonnageMin", "WaitandLoadPrice"
                            , "TonnageMax");

                        // Passing true here, unlike the plain skip branch, selects the tonnage
                        // form of the skip order data that fills the Tonnage columns.
                        var data = GetSkipOrderData(price, true, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.OrderNo, item.Created, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName,
                                item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode,
                                item.Product, item.WasteType, item.Zone, item.Outlet, item.CustOrderNo, item.TonnageChargeValue, item.TonnageOverTNS, item.TonnageMin, item.WaitandLoadPrice, item.TonnageMax);
                        }
                    }
                    else
                    {
                        // Shared 13-column price layout; the same header and value list also
                        // appear in the "Trade" and "Trade Pay By Weights" non-order branches.
                        csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product", "WasetType", "Supplier", "Pricegroupd");

                        var data = GetPriceData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountName, item.AddressName, item.AddressLine1,
                                item.AddressPostcode, item.Product, item.WasteType, item.Supplier, item.PriceGroup);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Trade")
                {
                    #region Trade
                    if (price.TargetType.ToLower() == "order")
                    {
                        // The trade order layout has 29 columns, with contract dates and frequency
                        // before the account and address columns, and override values beside the
                        // unit price and frequency.
                        csv.AppendRecord("OrderId", "Contract No", "Created", "ContractStartDate", "ContractEndDate", "ContractFrequency", "ContractItemStartDate", "CashSale", "Account No", "AccountName", "Address", "Address",
                            "Address", "Address", "Delivery", "Postcode", "Product", "WasteType", "Unit", "Zone", "Outlet", "CustomerOrderNo", "Unit Price", "Unit Price Override", "Frequency", "Frequency Override", "Broker", "Address Type", "Max Price");

                        // Both flags are false for plain trade orders; the pay-by-weights branch
                        // sets the first one and forwards IncludePriceBands as the second.
                        var data = GetTradeOrderData(price, false, false, user, dc);
                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.ContractNo, item.Created, item.ContractStartDate, item.ContractEndDate, item.ContractFrequency, item.ContractItemStartDate, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName,
                                item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode,
                                item.Product, item.WasteType, item.Unit, item.Zone, item.Outlet, item.CustOrderNo, item.UnitPrice, item.UnitPriceOverride, item.Frequency, item.FrequencyOverride, item.Broker, item.AddressType, item.MaxPrice);
                        }
                    }
                    else
                    {
                        csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product", "WasetType", "Supplier", "Pricegroupd");

                        var data = GetPriceData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountName, item.AddressName, item.AddressLine1,
                                item.AddressPostcode, item.Product, item.WasteType, item.Supplier, item.PriceGroup);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Trade Pay By Weights")
                {
                    #region Trade Pay by Weights
                    if (price.TargetType.ToLower() == "order")
                    {
                        // This is the same start as the trade layout, but the pricing tail is
                        // Frequency, Frequency Override and the three PBW columns, 27 columns in
                        // all.
                        csv.AppendRecord("OrderId", "Contract No", "Created", "ContractStartDate", "ContractEndDate", "ContractFrequency", "ContractItemStartDate", "CashSale", "Account No", "AccountName", "Address", "Address",
                            "Address", "Address", "Delivery", "Postcode", "Product", "WasteType", "Unit", "Zone", "Outlet", "CustomerOrderNo", "Frequency", "Frequency Override", "PBW Rate", "PBW Above", "PBW Time Period");

                        // IncludePriceBands is forwarded to the data query and also decides, per
                        // row, whether the band block is written.
                        var data = GetTradeOrderData(price, true, price.IncludePriceBands, user, dc);
                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.ContractNo, item.Created, item.ContractStartDate, item.ContractEndDate, item.ContractFrequency, item.ContractItemStartDate, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName,
                                item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode,
                                item.Product, item.WasteType, item.Unit, item.Zone, item.Outlet, item.CustOrderNo, item.Frequency, item.FrequencyOverride, item.PBWRate, item.PBWAbove, item.PBWTimePeriod);

                            // When bands are requested, each contract item row may be followed by
                            // a block of band rows, so the file mixes record shapes and a reader
                            // must tell them apart by column position.
                            if (price.IncludePriceBands)
                            {
                                // Bands are looked up by the row's Id under the TradeContractItem
                                // banding type, which means one extra query per exported row.
                                var priceBands = PriceHelper.GetPriceBands(item.Id, PriceBandingType.TradeContractItem, dc);
                                // Items with no bands get no block at all, not even the blank
                                // separator rows.
                                if (priceBands.Count() > 0)
                                {
                                    // An empty record writes a blank line that separates the band
                                    // block from the item row above it.
                                    csv.AppendRecord(new String[] { });
                                    // There are 21 leading nulls, so the "Price Bands" label lands
                                    // in column 22 and the band headings run from column 23
                                    // ("Period") to column 28 ("Cash Price").
                                    csv.AppendRecord(null, null, null, null, null, null, null, null, null, null,
                                        null, null, null, null, null, null, null, null, null, null,
                                        null, "Price Bands", "Period", "From Quantity", "To Quantity", "Account Price", "Cash Price");
                                    // The bands are enumerated from a fresh GetPriceBands call for
                                    // the same item and type, not from the priceBands variable
                                    // counted above.
                                    foreach (var band in PriceHelper.GetPriceBands(item.Id, PriceBandingType.TradeContractItem, dc))
                                    {
                                        // There are 22 nulls, so the period name starts in column
                                        // 23, under "Period". Enum.GetName turns the stored period
                                        // value into its member name and yields null for a value
                                        // that is not defined in PriceBandingPeriod.
                                        csv.AppendRecord(null, null, null, null, null, null, null, null, null, null,
                                            null, null, null, null, null, null, null, null, null, null,
                                            null, null, Enum.GetName(typeof(PriceBandingPeriod),
                                            band.Period), band.FromQuantity, band.ToQuantity, band.AccountPrice, band.CashPrice);
                                    }
                                    // A closing blank line keeps the next item row apart from this
                                    // block.
                                    csv.AppendRecord(new String[] { });
                                }
                            }
                        }
                    }
                    else
                    {
                        csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product", "WasetType", "Supplier", "Pricegroupd");

                        var data = GetPriceData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountName, item.AddressName, item.AddressLine1,
                                item.AddressPostcode, item.Product, item.WasteType, item.Supplier, item.PriceGroup);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Price")
                {
                    #region Price
                    // The "Price" type has no TargetType check and always uses this 25-column
                    // layout, which adds account number, unit of sale and three haul sell/cost
                    // pairs.
                    csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo","Account No", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product", "Outlet", "Zone", "UnitOfSale", "WasetType", "Supplier", "Pricegroupd"
                        , "MinPrice", "MaxPrice", "HaulSell1", "HaulSell2", "HaulSell3", "HaulCost1", "HaulCost2", "HaulCost3");

                    var data = GetPriceData(price, user, dc);

                    foreach (var item in data)
                    {
                        csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountNo, item.AccountName, item.AddressName, item.AddressLine1,
                            item.AddressPostcode, item.Product, item.Outlet, item.Zone, item.UnitOfSale, item.WasteType, item.Supplier, item.PriceGroup, item.MinPrice, item.MaxPrice, item.HaulSell1, item.HaulSell2, item.HaulSell3, item.HaulCost1, item.HaulCost2, item.HaulCost3);

                        // Band blocks for plain prices use the same blank-line, heading and
                        // band-row pattern as the trade block, but at different column offsets.
                        if (price.IncludePriceBands)
                        {
                            // Bands are keyed by the price Id under PriceBandingType.Price, and
                            // this result is reused by the loop below.
                            var priceBands = PriceHelper.GetPriceBands(item.Id, PriceBandingType.Price, dc);
                            if (priceBands.Count() > 0)
                            {
                                csv.AppendRecord(new String[] { });
                                // There are 19 nulls here, so "Price Bands" sits in column 20 and
                                // "Period" in column 21.
                                csv.AppendRecord(null, null, null, null, null, null, null, null, null, null,
                                    null, null, null, null, null, null, null, null, null,
                                    "Price Bands", "Period", "From Quantity", "To Quantity", "Account Price", "Cash Price");
                                foreach (var band in priceBands)
                                {
                                    // There are 20 nulls, so each band's period name lands in
                                    // column 21, directly under the "Period" heading written
                                    // above.
                                    csv.AppendRecord(null, null, null, null, null, null, null, null, null, null,
                                        null, null, null, null, null, null, null, null, null, null,
                                        Enum.GetName(typeof(PriceBandingPeriod),
                                        band.Period), band.FromQuantity, band.ToQuantity, band.AccountPrice, band.CashPrice);
                                }
                                csv.AppendRecord(new String[] { });
                            }
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Zone Rate")
                {
                    #region Zone
                    // Zone rates are only exported for the order target; any other TargetType
                    // leaves the file empty, because there is no else branch.
                    if (price.TargetType.ToLower() == "order")
                    {
                        // There are 13 columns: identity, date and pay code, then three sell and
                        // three buy rates.
                        csv.AppendRecord("ZoneRateId", "Zone", "Outlet", "Haulier", "Date From", "PayCode", "VehicleType", "Sell1", "Sell2", "Sell3", "Buy1", "Buy2", "Buy3");

                        var data = GetZoneRateData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.Zone, item.Outlet, item.Haulier, item.DateFrom, item.PayCode, item.VehicleType, item.Sell1, item.Sell2, item.Sell3, item.Buy1, item.Buy2, item.Buy3);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Material")
                {
                    #region Material
                    if (price.TargetType.ToLower() == "order")
                    {
                        // Material orders are exported one row per order item, so both OrderId and
                        // OrderItemId are written; the layout has 31 columns.
                        csv.AppendRecord("OrderId", "OrderItemId", "Order No", "Created", "Date", "CashSale", "Account No", "AccountName", "Address", "Address",
                            "Address", "Address", "Delivery", "Postcode", "Product", "Zone", "Unit", "Outlet", "CustomerOrderNo", "ItemCustOrderNo",
                            "ProductPrice", "HaulSellUnitPrice", "HaulBuyUnitPrice",
                            "PPU", "AddressType", "Broker", "PriceGroup", "Supplier", "VehicleType", "PriceUpdateType", "PriceUpdateFixedTo");

                        var data = GetMaterialOrderData(price, false, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.OrderId, item.OrderItemId, item.OrderNo, item.Created, item.Date, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName, item.DeliveryAddressLine1, item.DeliveryAddressLine2,
                                item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode, item.Product, item.Zone, item.Unit, item.Outlet, item.CustOrderNo, item.ItemCustOrderNo,
                                item.ProductPrice, item.HaulSellUnitPrice, item.HaulBuyUnitPrice,
                                item.PPU, item.AddressType, item.Broker, item.PriceGroup, item.Supplier, item.VehicleType, item.PriceUpdateType, item.PriceUpdateFixedTo);

                            if (price.IncludePriceBands)
                            {
                                // Bands are keyed by OrderItemId, not OrderId, under the
                                // MaterialOrderItem banding type, because each row describes a
                                // single order item.
                                var priceBands = PriceHelper.GetPriceBands(item.OrderItemId, PriceBandingType.MaterialOrderItem, dc);
                                if (priceBands.Count() > 0)
                                {
                                    csv.AppendRecord(new String[] { });
                                    // There are 25 nulls, so "Price Bands" is in column 26 and the
                                    // band headings start at column 27.
                                    csv.AppendRecord(null, null, null, null, null, null, null, null, null, null,
                                        null, null, null, null, null, null, null, null, null, null,
                                        null, null, null, null, null, "Price Bands", "Period", "From Quantity", "To Quantity", "Account Price", "Cash Price");
                                    foreach (var band in priceBands)
                                    {
                                        // There are 26 nulls, putting the period name in column 27
                                        // under "Period", followed by the from/to quantities and
                                        // the account and cash prices.
                                        csv.AppendRecord(null, null, null, null, null, null, null, null, null, null,
                                        null, null, null, null, null, null, null, null, null, null,
                                        null, null, null, null, null, null, Enum.GetName(typeof(PriceBandingPeriod), band.Period), band.FromQuantity, band.ToQuantity, band.AccountPrice, band.CashPrice);
                                    }
                                    csv.AppendRecord(new String[] { });
                                }
                            }
                        }
                    }
                    else
                    {
                        // This non-order material layout has 17 columns, with Zone and Outlet but
                        // no waste type; the RMC branch writes the same layout.
                        csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product",
                            "Zone", "Outlet", "Supplier", "Pricegroupd", "CustOrderNo", "MinPrice", "MaxPrice");

                        var data = GetPriceData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountName, item.AddressName, item.AddressLine1, item.AddressPostcode,
                            item.Product, item.Zone, item.Outlet, item.Supplier, item.PriceGroup, item.CustOrderNo, item.MinPrice, item.MaxPrice);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "RMC")
                {
                    #region RMC
                    if (price.TargetType.ToLower() == "order")
                    {
                        // The RMC order layout has 41 columns: the material-style order columns
                        // plus the concrete mix properties and BatchBookRef. There is no band
                        // block for this type.
                        csv.AppendRecord("OrderId", "OrderItemId", "Order No", "Created", "Date", "CashSale", "Account No", "AccountName", "Address", "Address",
                            "Address", "Address", "Delivery", "Postcode", "Product", "Zone", "Unit", "Outlet", "Concrete Grade", "Aggregate Type", "Aggregate Size",
                            "Cement Type", "Slump Class", "Slump", "Water Cement Ratio", "Mix Type", "Newton Strength",
                            "BatchBookRef", "CustomerOrderNo", "ItemCustOrderNo", "ProductPrice", "HaulSellUnitPrice", "Margin", "PPU"
                            , "AddressType", "Broker", "PriceGroup", "Supplier", "VehicleType", "PriceUpdateType", "PriceUpdateFixedTo");

                        // The RMC data method takes the same argument shape as the material one,
                        // with false as its flag.
                        var data = GetRMCOrderData(price, false, user, dc);

                        foreach (var item in data)
                        {
                            // Value order must follow the header exactly; for example
                            // item.WaterCemetRatio fills the "Water Cement Ratio" column.
                            csv.AppendRecord(item.OrderId, item.OrderItemId, item.OrderNo, item.Created, item.Date, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName, item.DeliveryAddressLine1, item.DeliveryAddressLine2,
                                item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode, item.Product, item.Zone, item.Unit, item.Outlet, item.ConcreteGrade, item.AggregateType, item.AggregateSize, item.CementType, item.SlumpClass,
                                item.Slump, item.WaterCemetRatio, item.MixType, item.NewtonStrength,
                                item.BatchBookRef, item.CustOrderNo, item.ItemCustOrderNo, item.ProductPrice, item.HaulSellUnitPrice, item.Margin, item.PPU,
                                item.AddressType, item.Broker, item.PriceGroup, item.Supplier, item.VehicleType, item.PriceUpdateType, item.PriceUpdateFixedTo);
                        }
                    }
                    else
                    {
                        csv.AppendRecord("Price Id", "PriceCash", "PriceAccount", "DateFrom", "DateTo", "AccountName", "AddressName", "AddressLine1", "Postcode", "Product",
                            "Zone", "Outlet", "Supplier", "Pricegroupd", "CustOrderNo", "MinPrice", "MaxPrice");

                        var data = GetPriceData(price, user, dc);

                        foreach (var item in data)
                        {
                            csv.AppendRecord(item.Id, item.PriceCash, item.PriceAccount, item.DateFrom, item.DateTo, item.AccountName, item.AddressName, item.AddressLine1, item.AddressPostcode,
                            item.Product, item.Zone, item.Outlet, item.Supplier, item.PriceGroup, item.CustOrderNo, item.MinPrice, item.MaxPrice);
                        }
                    }
                    #endregion
                }
                else if (price.Type == "Skip Order Charges")
                {
                    #region Skip Order Charges

                    // Skip order charges have no TargetType check. Each row combines the order
                    // header columns with one charge line's product, unit, outlet, PPU, quantity,
                    // total and buy/sell columns, 25 columns in all.
                    csv.AppendRecord("OrderId", "Order No", "Created", "CashSale", "Account No", "AccountName", "Address", "Address",
                        "Address", "Address", "Delivery", "Postcode", "Product", "Outlet", "CustomerOrderNo",
                        "Product Item", "Unit Item", "Outlet Item", "PPU", "Ref", "Date", "Qty", "Total", "Buy/Sell", "Customer Order Number");

                    // The rows come from GetSkipOrderItemData, not GetSkipOrderData, so there is
                    // one row per charge item.
                    var data = GetSkipOrderItemData(price, false, user, dc);

                    foreach (var item in data)
                    {
                        csv.AppendRecord(item.Id, item.OrderNo, item.Created, item.CashSale, item.AccountNo, item.AccountName, item.DeliveryAddressName,
                            item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode,
                            item.Product, item.Outlet, item.CustOrderNo,
                            item.ProductItem, item.UnitItem, item.OutletItem, item.PPU, item.Ref, item.Date, item.Qty, item.Total, item.BuySell, item.CustomerOrderNumber);
                    }
                    #endregion
                }
            }

            // This discards any output already buffered for the request, so the download holds
            // only the CSV text.
            context.Response.Clear();
            // The file name embeds DateTime.Now formatted by the current culture, so its exact
            // form depends on the server's culture settings.
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"PriceIncreaseV2Export-" + DateTime.Now.ToString() + ".csv\"");
            // The body is encoded as Windows-1252 (code page 1252), not UTF-8.
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding(1252);
            context.Response.ContentType = "text/csv";
            context.Response.Write(csv.ToString());
            // HttpResponse.End stops processing of the request once the body is sent; in ASP.NET
            // it raises a ThreadAbortException, so code placed after this call does not run.
            context.Response.End();
        }

        /// <summary>
        /// Exports the item rows recorded for one run of a price update, identified by the update
        /// id and runStamp. The rows are written by PriceIncrease2ExportHelper instead of this
        /// class's data methods, and false is passed as the flag to every append call.
        /// </summary>
        public static void ExportPriceRunItems(HttpContext context, int priceUpdateId, string runStamp, string user, ZalroniaDataContext dc)
        {
            var csv = new CsvBuilder();
            // This method reads price.Type and price.TargetType straight away, so it relies on the
            // id matching an existing PriceUpdate2.
            var price = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == priceUpdateId);
            // Type is lowercased here, but TargetType is compared exactly with lowercase "order",
            // which differs from ExportPriceEntryRun's case-insensitive check.
            if (price.Type.ToLower() == "skip" && price.TargetType.ToString() == "order")
            {
                PriceIncrease2ExportHelper.AppendSkipOrderItems(csv, priceUpdateId, runStamp, false, dc);
            }
            else if (price.Type.ToLower() == "trade" && price.TargetType.ToString() == "order")
            {
                PriceIncrease2ExportHelper.AppendTradeOrderItems(csv, priceUpdateId, runStamp, false, dc);
            }
            else if (price.Type.ToLower() == "zone rate")
            {
                // Zone rate items are appended for any TargetType, unlike the order-only zone rate
                // branch of the entry export.
                PriceIncrease2ExportHelper.AppendZoneRateItems(csv, priceUpdateId, runStamp, false, dc);
            }
            else if (price.Type.ToLower() == "material" && price.TargetType.ToString() == "order")
            {
                // The type-specific blocks cover only skip, trade, zone rate and material. Other
                // types, such as "skip tonnages", "price" or "rmc", get only the block chosen
                // below.
                PriceIncrease2ExportHelper.AppendMaterialOrderItems(csv, priceUpdateId, runStamp, false, dc);
            }

            //Standard items for all price run types, except skip order charges which have their own export
            if (price.Type.ToLower() == "skip order charges")
            {
                // "skip order charges" matches none of the conditions above, because those use
                // exact equality, so this type's file holds only its charge items.
                PriceIncrease2ExportHelper.AppendSkipOrderChargeItems(csv, priceUpdateId, runStamp, false, dc);
            }
            else
            {
                // Every type except skip order charges ends with the standard items, placed after
                // any type-specific block.
                PriceIncrease2ExportHelper.AppendStandardItems(csv, priceUpdateId, runStamp, false, dc);
            }

            //Export
            context.Response.Clear();
            // The response steps match ExportPriceEntryRun; only the file name prefix differs, and
            // it still contains the culture-formatted current time.
            context.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"PriceIncreaseV2RunItemsExport-{0}.csv\"", DateTime.Now.ToString()));
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding(1252);
            context.Response.ContentType = "text/csv";
            context.Response.Write(csv.ToString());
            // Ends the request here as in the entry export, so nothing after this call in the
            // request pipeline writes to the response.
            context.Response.End();
        }
    }
}
