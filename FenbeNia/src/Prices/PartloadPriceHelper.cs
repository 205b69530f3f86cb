/*
 * Works out per-unit and total haulage buy and sell prices for a part load. When lookups are
 * enabled, it tries price records for the delivery address, then the account, then standard
 * prices, and finally a zone rate picked by the quantity's price band. A found haulage price has
 * the product's unit price taken off it, leaving the haulage part. Otherwise the buy price comes
 * from the job's first item that has a haulage cost. Both totals are the unit figures times the
 * part-load quantity.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.Material;
using Zalronia.DataBase;

namespace FenbeNia.Prices
{
    public class PartloadPriceHelper 
    {
        public class PartloadHaulagePrices
        {
            public bool HaulageCalculatedByPrice { get; set; }
            public decimal? HaulageSellUnit { get; set; }
            public decimal? HaulageSellTotal { get; set; }
            public decimal? HaulageBuyUnit { get; set; }
            public decimal? HaulageBuyTotal { get; set; }
        }

        public static PartloadHaulagePrices CalculatePartloadHaulagePrices(
            PartloadHaulagePrices partloadHaulagePrices,
            int productId,
            int? unitId,
            int? accountId,
            int? addressId,
            int? outletId,
            int? zoneId,
            decimal partLoadQty,
            bool cashSale,
            long? materialJobId,
            bool allPartLoadPriceLookup,
            bool allowPartLoadPriceLookupByAccAdd,
            bool useZoneRatePriceLookup,
            ZalroniaDataContext dc
            )
        {
            // A passed-in object is reused and only its flag is reset. Unit values it already
            // holds survive when neither a price nor a job item sets them.
            if (partloadHaulagePrices == null)
                partloadHaulagePrices = new PartloadHaulagePrices();

            partloadHaulagePrices.HaulageCalculatedByPrice = false;

            PriceHelper priceHelper = new PriceHelper();
            PriceHelper.PriceResult priceResult = null;
            PriceHelper.ProductPriceArguments payload = null;

            if (allPartLoadPriceLookup)
            {
                // look up the prices:-
                if (allowPartLoadPriceLookupByAccAdd)
                {
                    // The first lookup is by address with the account left null, limited to
                    // account/address-specific values.
                    payload = new PriceHelper.ProductPriceArguments()
                    {
                        ProductId = productId,
                        UnitId = unitId,
                        WasteTypeId = null,
                        AddressId = addressId,
                        AccountId = null,
                        OutletId = outletId,
                        ZoneId = zoneId,
                        PriceGroupId = null,
                        IsSupplierId = null,
                        CheckOnlyAccAddValues = true,
                        JobDate = DateTime.Today
                    };

                    priceResult = priceHelper.GetProductPrice(payload, dc);

                    // if looking up an account address price nad not account specific values found,
                    //  then look up the account standard prices.
                    if (priceResult != null && priceResult.Id == 0)
                    {
                        payload = new PriceHelper.ProductPriceArguments()
                        {
                            ProductId = productId,
                            UnitId = unitId,
                            WasteTypeId = null,
                            AddressId = null,
                            AccountId = accountId,
                            OutletId = outletId,
                            ZoneId = zoneId,
                            PriceGroupId = null,
                            IsSupplierId = null,
                            CheckOnlyAccAddValues = true,
                            JobDate = DateTime.Today
                        };

                        priceResult = priceHelper.GetProductPrice(payload, dc);
                    }
                }

                // if now nothing found, try finding the price by standard values
                if (priceResult == null || (priceResult != null && priceResult.Id == 0))
                {
                    // The standard lookup drops both address and account and lets non-specific
                    // prices match.
                    payload = new PriceHelper.ProductPriceArguments()
                    {
                        ProductId = productId,
                        UnitId = unitId,
                        WasteTypeId = null,
                        AddressId = null,
                        AccountId = null,
                        OutletId = outletId,
                        ZoneId = zoneId,
                        PriceGroupId = null,
                        IsSupplierId = null,
                        CheckOnlyAccAddValues = false,
                        JobDate = DateTime.Today
                    };

                    priceResult = priceHelper.GetProductPrice(payload, dc);
                }

                // if still nothing found, try finding the price by the standard zone rates
                if (priceResult != null && priceResult.Id == 0
                    && outletId.HasValue
                    && zoneId.HasValue
                    && useZoneRatePriceLookup
                    )
                {                    
                    var zrr = ZoneRateHelper.GetZoneRates(
                        outletId.Value,
                        zoneId.Value,
                        productId, null, null, 'U',
                        "",
                        false,
                        dc
                        );
                    if (zrr != null)
                    {
                        // The band that partLoadQty falls in picks which zone rate is stored in
                        // HaulageSell.PriceBand1, the slot read below as the haulage sell price.
                        // For no band, nothing is stored.
                        var pb = HaulageHelper.GetBandQtyIsIn(partLoadQty, dc);
                        switch (pb)
                        {
                            case MaterialPriceBand.Band1:
                                priceResult.HaulageSell.PriceBand1 = zrr.PriceBand1;
                                break;
                            case MaterialPriceBand.Band2:
                                priceResult.HaulageSell.PriceBand1 = zrr.PriceBand2;
                                break;
                            case MaterialPriceBand.Band3:
                                priceResult.HaulageSell.PriceBand1 = zrr.PriceBand3;
                                break;
                            case MaterialPriceBand.None:
                                break;
                        }
                    }
                }

            }

            // The account or cash product price, counted as 0 when null, is subtracted from the
            // band 1 haulage price. A sell of 45 with an account price of 30 leaves 15 per unit.
            if (priceResult != null
                && ((priceResult.HaulageSell != null && priceResult.HaulageSell.PriceBand1 != null) 
                    || (priceResult.HaulageCost != null && priceResult.HaulageCost.PriceBand1 != null))

                )
            {

                decimal productUnitPrice =
                    !cashSale
                    ? priceResult.PriceAccount ?? 0
                    : priceResult.PriceCash ?? 0;
                if (priceResult.HaulageSell != null && priceResult.HaulageSell.PriceBand1 != null)
                {
                    partloadHaulagePrices.HaulageSellUnit = priceResult.HaulageSell.PriceBand1.Value - productUnitPrice;
                }
                // A haulage cost of zero is treated as none and leaves HaulageBuyUnit as it was.
                if (priceResult.HaulageCost != null
                    && priceResult.HaulageCost.PriceBand1 != null
                    && priceResult.HaulageCost.PriceBand1 != 0
                    )
                {
                    partloadHaulagePrices.HaulageBuyUnit = priceResult.HaulageCost.PriceBand1.Value - productUnitPrice;
                }

                partloadHaulagePrices.HaulageCalculatedByPrice = true;
            }
            else
            {

                // use the materialjobitem haulage costs
                if (materialJobId.HasValue)
                {
                    // Of the job's undeleted items with a haulage cost, the one with the lowest id
                    // supplies the buy unit. The sell unit is not touched here.
                    var mjiRec = dc.MaterialJobItems.Where(a => a.MaterialJobId == materialJobId && a.Deleted == false && a.HaulageCostUnitCost != null).OrderBy(a => a.Id).FirstOrDefault();
                    if (mjiRec != null)
                    {
                        partloadHaulagePrices.HaulageBuyUnit = mjiRec.HaulageCostUnitCost;
                    }
                }
            }

            // now sort the totals out
            partloadHaulagePrices.HaulageBuyTotal = partloadHaulagePrices.HaulageBuyUnit * partLoadQty;
            // Like the buy total above, this uses nullable multiplication, so a null unit gives a
            // null total rather than zero. A sell unit of 15 on 8 gives 120.
            partloadHaulagePrices.HaulageSellTotal = partloadHaulagePrices.HaulageSellUnit * partLoadQty;

           
            return partloadHaulagePrices;
        }
    }
}
