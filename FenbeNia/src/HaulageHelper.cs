/*
 * Works out haulage buy and sell prices for an order line, then matches a quantity to one of three
 * price bands whose limits come from settings. CalculateHaulageSellPrice starts from the six band
 * values in a PriceHelper.PriceResult. It overrides costs from address rates, first at the given
 * outlet and then at the "*D*" outlet when that setting is on. Gaps still left null are filled
 * from zone rates. It then chooses one band with GetBandQtyIsIn, can convert the price to a
 * per-item figure, and subtracts the product price. The two GetHaulageRates methods read the
 * band-1 cost and sell of one ZoneRates row directly.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.Material;
using Zalronia.DataBase;
using FenbeNia.Lookups;
using FenbeNia.Prices;

namespace FenbeNia
{
    public class HaulageHelper
    {
        /// <summary>
        /// Result of CalculateHaulageSellPrice; every member stays null when priceResult is null or
        /// when no band value is non-zero.
        /// </summary>
        public class HaulagePriceResult
        {
            public decimal? HaulageBuy;
            public decimal? HaulageSell;
            public int? ZoneRateId { get; set; } //Id OF ZONERATE USED FOR HAULAGE PRICE
        }

        /// <summary>
        /// Given a volume or load size, will calculate the haulage price from the haulage table
        /// </summary>
        public static HaulagePriceResult CalculateHaulageSellPrice(PriceHelper.PriceResult priceResult, int? addressId, int productId, int? outletId, int? zoneId, int? haulierId, int loadSize, decimal quantity, decimal productPrice, char? buyPayCode, char? sellPayCode, string unitCode, string vehicleType, ZalroniaDataContext dc)
        {
            int? starterOutletId = null;
            // The starter outlet is looked up before the null check on priceResult, so these
            // settings and database reads run even when an empty result is returned.
            bool starEnableStarterLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderenabledstarpricelookup", dc), false);
            if (starEnableStarterLookup)
            {
                starterOutletId = OutletHelper.GetOutletIdFromCode("*D*", dc);
            }

            // Create our result object
            var result = new HaulagePriceResult();

            // With no material price result there are no bands to start from, so every field of
            // the result stays null.
            if (priceResult == null) return result;

            //GET THE ZONE FOR THE ADDRESS
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenableradialsonlookup", dc), false) && outletId.HasValue)
            {
                Outlet outlet = null;
                outlet = OutletHelper.GetOutletFromId(outletId.Value, dc);
                int? addressZone = null;
                if (outlet != null)
                {
                    // The zone from the address/outlet lookup replaces the zoneId passed in, but
                    // only when the outlet exists and a zone is found; otherwise the caller's zone
                    // is kept.
                    addressZone = AddressOutletZoneHelper.GetZoneId(addressId, outletId, dc);
                    if (addressZone.HasValue)
                    {
                        zoneId = addressZone.Value;
                    }
                }
            }

            // These flags stay true while a band's sell value came from priceResult; they go false
            // when zone rates supply it, and that later decides whether the product price is
            // subtracted.
            bool haulageLookupPerfect = true;
            bool haulageLookupPerfect2 = true;
            bool haulageLookupPerfect3 = true;

            // The sell bands come only from priceResult; the address lookups below change costs
            // only.
            decimal? haulageSellValue1 = priceResult.HaulageSell.PriceBand1;
            decimal? haulageSellValue2 = priceResult.HaulageSell.PriceBand2;
            decimal? haulageSellValue3 = priceResult.HaulageSell.PriceBand3;
            decimal? haulageCostValue1 = priceResult.HaulageCost.PriceBand1;
            decimal? haulageCostValue2 = priceResult.HaulageCost.PriceBand2;
            decimal? haulageCostValue3 = priceResult.HaulageCost.PriceBand3;

            // Address rates replace a cost band whenever they have a value, even if priceResult
            // already gave a non-zero cost.
            if (zoneId != null && outletId != null)//ADDRESS HAS ZONE AND IS AT OUR OUTLET
            {
                //CHECK THE ADDRESS LOOKUP FIRST
                AddressHaulageRateHelper.AddressHaulage addRates = AddressHaulageRateHelper.GetRates(addressId,
                    outletId.Value, zoneId.Value, productId, haulierId, buyPayCode, sellPayCode, vehicleType, dc);

                if (addRates.Cost1.HasValue)
                {
                    haulageCostValue1 = addRates.Cost1;
                }
                if (addRates.Cost2.HasValue)
                {
                    haulageCostValue2 = addRates.Cost2;
                }
                if (addRates.Cost3.HasValue)
                {
                    haulageCostValue3 = addRates.Cost3;
                }
            }

            //IF WE HAVENT GOT ADDRESS RATES
            if ((haulageSellValue1.GetValueOrDefault() == 0 || haulageSellValue2.GetValueOrDefault() == 0 ||
                 haulageSellValue3.GetValueOrDefault() == 0 || haulageCostValue1.GetValueOrDefault() == 0 ||
                 haulageCostValue2.GetValueOrDefault() == 0 || haulageCostValue3.GetValueOrDefault() == 0) && zoneId != null && starEnableStarterLookup)
            {
                //GET THE ADDRESS RATES ATTACHED TO *D* 
                AddressHaulageRateHelper.AddressHaulage addRates = AddressHaulageRateHelper.GetRates(addressId,
                    starterOutletId.GetValueOrDefault(), zoneId.Value, productId, haulierId, buyPayCode, sellPayCode, vehicleType, dc);

                // This runs when any of the six values is null or zero. Its address rates at the
                // starter outlet overwrite costs already set by the outlet's own address rates.
                if (addRates.Cost1.HasValue)
                {
                    haulageCostValue1 = addRates.Cost1;
                }
                if (addRates.Cost2.HasValue)
                {
                    haulageCostValue2 = addRates.Cost2;
                }
                if (addRates.Cost3.HasValue)
                {
                    haulageCostValue3 = addRates.Cost3;
                }
            }

            //IF THE MATERIAL LOOKUP IS INCOMPLETE
            //USE THOSE RESULTS
            if ((haulageSellValue1.GetValueOrDefault() == 0 || haulageSellValue2.GetValueOrDefault() == 0 || haulageSellValue3.GetValueOrDefault() == 0 || haulageCostValue1.GetValueOrDefault() == 0 || haulageCostValue2.GetValueOrDefault() == 0 || haulageCostValue3.GetValueOrDefault() == 0) && zoneId != null && outletId != null)
            {
                // GET THE HAULAGE RATES FOR SPECIFIC ZONE
                ZoneRateHelper.HaualgeSell haulageRates = ZoneRateHelper.GetZoneRates(outletId.Value, zoneId.Value, productId, haulierId, buyPayCode, sellPayCode, vehicleType, starEnableStarterLookup, dc);
                // This block is entered when any value is zero, but it only fills values that are
                // null, so a zero band from priceResult is kept. ZoneRateId is recorded whenever a
                // zone rate is found, even if it fills nothing.
                if (haulageRates != null)
                {
                    //Buy price should be associate with haulage buy price only
                    result.ZoneRateId = haulageRates.ZoneRateId;
                    if (haulageSellValue1 == null) { haulageLookupPerfect = false; haulageSellValue1 = haulageRates.PriceBand1; }
                    if (haulageSellValue2 == null) { haulageLookupPerfect2 = false; haulageSellValue2 = haulageRates.PriceBand2; }
                    if (haulageSellValue3 == null) { haulageLookupPerfect3 = false; haulageSellValue3 = haulageRates.PriceBand3; }
                    if (haulageCostValue1 == null) { haulageCostValue1 = haulageRates.PriceBandCost1; }
                    if (haulageCostValue2 == null) { haulageCostValue2 = haulageRates.PriceBandCost2; }
                    if (haulageCostValue3 == null) { haulageCostValue3 = haulageRates.PriceBandCost3; }
                }
            }

            //IF ANY OF THESE HAVE VALUES - WE NEED TO CALCULATE
            if (haulageSellValue1.GetValueOrDefault() != 0 || haulageSellValue2.GetValueOrDefault() != 0 || haulageSellValue3.GetValueOrDefault() != 0 || haulageCostValue1.GetValueOrDefault() != 0 || haulageCostValue2.GetValueOrDefault() != 0 || haulageCostValue3.GetValueOrDefault() != 0)
            {
                //GET THE LOAD SIZE INTO THE CORRECT QUANTITY
                var cappedQuantity = quantity < loadSize ? quantity : loadSize;
                //GET THE ENUM FOR THE MATERIAL BAND QTY IS IN
                var band = GetBandQtyIsIn(cappedQuantity, dc);

                // Stays null if the chosen band has no sell value or the band is None; then no
                // conversion or subtraction is applied below.
                decimal? haulageSellReference = null;
                bool haulageSellPerfectReference = true;

                // The quantity is capped at loadSize before banding. For example, quantity 25 with
                // loadSize 20 is banded as 20, which is Band2 with the default settings.
                if (band == MaterialPriceBand.Band1)
                {
                    //Set Haulage cost
                    if (haulageSellValue1 != null) { haulageSellPerfectReference = haulageLookupPerfect; haulageSellReference = haulageSellValue1.Value; }
                    // HaulageBuy takes the chosen band's cost even when it is null; with
                    // MaterialPriceBand.None it is never assigned.
                    result.HaulageBuy = haulageCostValue1;
                }
                else if (band == MaterialPriceBand.Band2)
                {
                    //Set Haulage cost
                    if (haulageSellValue2 != null) { haulageSellPerfectReference = haulageLookupPerfect2; haulageSellReference = haulageSellValue2.Value; }
                    result.HaulageBuy = haulageCostValue2;
                }
                else if (band == MaterialPriceBand.Band3)
                {
                    //Set Haulage cost
                    if (haulageSellValue3 != null) { haulageSellPerfectReference = haulageLookupPerfect3; haulageSellReference = haulageSellValue3.Value; }
                    result.HaulageBuy = haulageCostValue3;
                }

                // Per-item conversion only applies to a positive sell reference; a zero or null
                // sell skips it, and the cost stays a per-load figure.
                if (UnitOfSaleHelper.IsUnitOfSaleHaulageConversion(unitCode, dc, true) && haulageSellReference > 0)
                {
                    //WE CAN CONVERT THE COST
                    //WORK OUT WHAT IS CONVERTED
                    var conversion = ProductHelper.GetProductConversionFromId(productId, dc);
                    // For example, conversion 2 and loadSize 20 give 40 items. With quantity 30
                    // the divisor is 30, so a sell of 120 becomes 4 and a buy of 90 becomes 3.
                    var haulageItems = conversion * loadSize;
                    var cappedItems = quantity < haulageItems ? quantity : haulageItems;
                    if (cappedItems > 0)
                    {
                        // The guard on cappedItems stops a division by zero when conversion,
                        // loadSize or quantity is zero.
                        haulageSellReference = haulageSellReference / cappedItems;
                        result.HaulageBuy = result.HaulageBuy / cappedItems;
                    }
                }
                result.HaulageSell = haulageSellReference;

                //Check the haulage rate return and set what we need, not direct pointers
                if (sellPayCode != 'L')
                {
                    // Pay code 'L' skips this step. For flat rates, that case is handled in the
                    // subtraction below instead.
                    if (result.HaulageSell != null)
                    {
                        result.HaulageSell = MaterialPriceHelper.CheckFlatRate(result.HaulageSell.Value, quantity, priceResult.FlatRate);
                    }
                }

                //SEE IF THE PRICE WE RETURNED WAS PERFECT
                //if it was undersize and sell pay
                if (haulageSellPerfectReference && haulageSellReference != null)
                {
                    // Only sell values taken straight from priceResult are reduced, so the result
                    // is the part above the product price. For example, a band sell of 50 and
                    // productPrice 35 give 15.
                    if (sellPayCode == 'L' && priceResult.FlatRate)
                    {
                        //BECAUSE FLAT RATES ARE CALCULATED WE HAVE TO TAKE IT INTO CONSIDERATION HERE
                        result.HaulageSell = result.HaulageSell - (productPrice * quantity);
                    }
                    else
                    {
                        // For the 'L' flat-rate case above, the whole product value (productPrice
                        // × quantity) is subtracted instead of a single unit price.
                        result.HaulageSell = result.HaulageSell - productPrice;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the band from the Volume
        /// this is used to  get the price band for the product/ lines
        /// </summary>
        /// <param name="loadBandValue">Volume</param>
        /// <param name="dc">DataContext</param>
        /// <returns>Material Price Band</returns>
        public static MaterialPriceBand GetBandQtyIsIn(decimal loadBandValue, ZalroniaDataContext dc)
        {
            //LOAD UP THE RANGES
            decimal bandOneLower = Convert.ToDecimal(SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("band1lower", dc), 0.0m));
            // Each limit falls back to its default when the setting does not convert to a decimal.
            decimal bandTwoLower = Convert.ToDecimal(SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("band2lower", dc), 10.1m));
            decimal bandThreeLower = Convert.ToDecimal(SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("band3lower", dc), 20.1m));
            decimal upperBandOne = Convert.ToDecimal(SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("band1upper", dc), 10.0m));
            decimal upperBandTwo = Convert.ToDecimal(SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("band2upper", dc), 20.0m));
            decimal upperBandThree = Convert.ToDecimal(SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("band3upper", dc), 999.0m));

            //NOW LOAD UP THE PRICES BASD ON THE RANGE
            if (loadBandValue >= bandOneLower && loadBandValue <= upperBandOne)
            {
                // Band 1 is tested first, so if the configured ranges overlap, the lower band
                // wins.
                return MaterialPriceBand.Band1;
            }

            // The limits are inclusive and have gaps between bands. With the defaults, 10.05
            // matches no band, and neither does anything above 999 or below 0; such values return
            // None.
            if (loadBandValue >= bandTwoLower && loadBandValue <= upperBandTwo)
            {
                return MaterialPriceBand.Band2;
            }

            if (loadBandValue >= bandThreeLower && loadBandValue <= upperBandThree)
            {
                return MaterialPriceBand.Band3;
            }

            // no match found
            return MaterialPriceBand.None;
        }



        /// <summary>
        /// Used to get the haulage rates from zone and outlet
        /// </summary>
        public static HaulageRatesOut GetHaulageRates(int? zoneId, int? outletId, char payCode, ZalroniaDataContext dc)
        {
            // A missing zone or outlet gives a zero-priced result with pay code 'L'.
            if (zoneId == null || outletId == null)
            {
                return new HaulageRatesOut { Id = null, Cost = 0, Sell = 0, PayCode = 'L' };
            }

            var haulageRatesOut = new HaulageRatesOut();
            // The pay code character is compared by its numeric code. When several rows match,
            // FirstOrDefault takes whichever row the query returns first.
            var haulageRate = dc.ZoneRates.Where(z => z.OutletId == outletId
                                                      && z.ZoneId == zoneId
                                                      && z.PayCode == (int)payCode
                                                      && z.Deleted == false).FirstOrDefault();


            // If no row matches, the result keeps its default values: null Id and zero prices. Its
            // PayCode is the default char, not the 'L' of the early return.
            if (haulageRate != null)
            {
                haulageRatesOut.PayCode = haulageRate.PayCode.Value;
                // Only the first cost and sell columns of the zone rate are read; a null column
                // becomes 0.
                haulageRatesOut.Cost = (haulageRate.Cost1) ?? 0;
                haulageRatesOut.Sell = (haulageRate.Sell1) ?? 0;
                haulageRatesOut.Id = haulageRate.Id;
            }

            return haulageRatesOut;
        }

        /// <summary>
        ///  Used to get the haulage rates from zone and outlet and vehicle type
        /// </summary>
        public static HaulageRatesOut GetHaulageRatesByZoneOutletVehicleType(int? zoneId, int? outletId, int? vehicleId, char payCode, ZalroniaDataContext dc)
        {

            var vehicleType = default(int?);
            // Any of the three ids missing gives the same zero-priced 'L' result as
            // GetHaulageRates.
            if (zoneId == null || outletId == null || !vehicleId.HasValue)
            {
                return new HaulageRatesOut { Id = null, Cost = 0, Sell = 0, PayCode = 'L' };
            }

            if (vehicleId != null)
            {
                // A vehicle with no resolvable vehicle type also gives the zero-priced 'L' result,
                // before the zone rates are queried.
                vehicleType = VehicleHelper.GetVehicleTypeIdFromVehicleId(vehicleId.Value, dc);
                if (vehicleType == null)
                {
                    return new HaulageRatesOut { Id = null, Cost = 0, Sell = 0, PayCode = 'L' };
                }
            }

            var haulageRatesOut = new HaulageRatesOut();
            // Rows with a null VehicleTypeId never match here, so rates that are not tied to a
            // vehicle type are not used as a fallback.
            var haulageRate = dc.ZoneRates.Where(z => z.OutletId == outletId
                                                      && z.ZoneId == zoneId
                                                      && z.PayCode == (int)payCode
												      && (z.VehicleTypeId != null ? (z.VehicleTypeId == vehicleType): false)
													  && !z.Deleted).FirstOrDefault();


            // As in GetHaulageRates, a missing row leaves the defaults: null Id, zero prices and a
            // default PayCode.
            if (haulageRate != null)
            {
                haulageRatesOut.PayCode = haulageRate.PayCode.Value;
                haulageRatesOut.Cost = (haulageRate.Cost1) ?? 0;
                haulageRatesOut.Sell = (haulageRate.Sell1) ?? 0;
                haulageRatesOut.Id = haulageRate.Id;
            }

            return haulageRatesOut;
        }


        /// <summary>
        /// Class to hold Haulage Rates value
        /// </summary>
        public class HaulageRatesOut
        {
            /// <summary>
            /// Id is null when no zone rate was found or the inputs were incomplete, so callers can
            /// check it to tell a real zero rate from a missing one.
            /// </summary>
            public int? Id { get; set; }
            public decimal Sell { get; set; }
            public decimal Cost { get; set; }
            public char PayCode { get; set; }
        }
    }
}
