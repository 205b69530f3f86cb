/*
 * Applies one price-update entry to one stored price and records the result so the run can be
 * reviewed or rolled back later. IncreasePrice reads the price, works out each new value with
 * CalculatePriceChange, and passes them to PriceHelper.IncreasePrice, which returns the id of the
 * saved price. It may then rescale that price's min/max, logs old and new values through
 * SaveRunItemLog, and copies and increases the bandings onto the saved price. All steps share the
 * one ZalroniaDataContext that the caller passes in. The nested classes hold the settings of a
 * price run and the shapes of the order, contract, price and zone-rate data it works on.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Collections.Generic;
using Zalronia.DataBase;
using System.Web;
using Zalronia.Core;
using FenbeNia.Invoice;
using System.Data.SqlClient;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Increase price for a specific price entry by the specified %, new value or add a current value (value * % + value)
        /// </summary>
        /// <param name="priceEntry"></param>
        /// <param name="runStamp"></param>
        public static void IncreasePrice(PriceUpdate2 priceEntry,
                                         long priceId,
                                         List<int> accountIds,
                                         List<int> addressIds,
                                         string runStamp,
                                         string user,
                                         ZalroniaDataContext dc)
        {
            // The price entry is applied only if a price exists for this id. If none is found the
            // method returns quietly, with no saved price, no run item log and no banding copies.
            var price = dc.Prices.FirstOrDefault(a => a.Id == priceId); // Get current price from price Id

            // Work out the new price
            // Note priceEntry should always have one and only one of these modification types
            if (price != null)
            {
                // Each new value starts as the current value. Any field that a guard below skips
                // is therefore passed on and logged unchanged rather than as null.
                decimal? newCashPrice = price.PriceCash;
                decimal? newAccountPrice = price.PriceAccount;
                
                // The three haulage sell bands follow the same pattern. They are changed by
                // NewPriceValue3, NewPriceValue4 and NewPriceValue5, in that order.
                decimal? newHaulageSellBand1 = price.HaulageSellBand1;
                decimal? newHaulageSellBand2 = price.HaulageSellBand2;
                decimal? newHaulageSellBand3 = price.HaulageSellBand3;

                // The three haulage cost bands are changed by NewPriceValue6, NewPriceValue7 and
                // NewPriceValue8, in that order.
                decimal? newHaulageCostBand1 = price.HaulageCostBand1;
                decimal? newHaulageCostBand2 = price.HaulageCostBand2;
                decimal? newHaulageCostBand3 = price.HaulageCostBand3;

                // A value changes only when it is set, greater than zero, and its slot in the
                // entry has a value. For example, a PriceCash of 0 or null stays as it is even if
                // NewPriceValue is 5. A PriceCash of 120 with NewPriceValue null also stays 120.
                // Type and NewPriceType are the same for every field, so all changed fields are
                // moved the same way.
                if (price.PriceCash != null && price.PriceCash > 0 && priceEntry.NewPriceValue != null)
                {
                    newCashPrice = CalculatePriceChange(priceEntry.Type,
                                                        priceEntry.NewPriceType,
                                                        price.PriceCash.Value,
                                                        priceEntry.NewPriceValue.Value);
                }
                // The account price uses the second value slot, NewPriceValue2. It is guarded the
                // same way as the cash price, so a zero or missing account price is never changed.
                if (price.PriceAccount != null && price.PriceAccount > 0 && priceEntry.NewPriceValue2 != null)
                {
                    newAccountPrice = CalculatePriceChange(priceEntry.Type,
                                                           priceEntry.NewPriceType,
                                                           price.PriceAccount.Value,
                                                           priceEntry.NewPriceValue2.Value);
                }
                // The haulage bands are checked one by one. Setting only NewPriceValue3 changes
                // sell band 1 and leaves the other five bands at their current values.
                if (price.HaulageSellBand1 != null && price.HaulageSellBand1 > 0 && priceEntry.NewPriceValue3 != null)
                {
                    newHaulageSellBand1 = CalculatePriceChange(priceEntry.Type,
                                                               priceEntry.NewPriceType,
                                                               price.HaulageSellBand1.Value,
                                                               priceEntry.NewPriceValue3.Value);
                }
                if (price.HaulageSellBand2 != null && price.HaulageSellBand2 > 0 && priceEntry.NewPriceValue4 != null)
                {
                    newHaulageSellBand2 = CalculatePriceChange(priceEntry.Type,
                                                               priceEntry.NewPriceType,
                                                               price.HaulageSellBand2.Value,
                                                               priceEntry.NewPriceValue4.Value);
                }
                if (price.HaulageSellBand3 != null && price.HaulageSellBand3 > 0 && priceEntry.NewPriceValue5 != null)
                {
                    newHaulageSellBand3 = CalculatePriceChange(priceEntry.Type,
                                                               priceEntry.NewPriceType,
                                                               price.HaulageSellBand3.Value,
                                                               priceEntry.NewPriceValue5.Value);
                }
                // The cost bands use slots 6 to 8. This matches the order in which they are passed
                // to PriceHelper.IncreasePrice and logged.
                if (price.HaulageCostBand1 != null && price.HaulageCostBand1 > 0 && priceEntry.NewPriceValue6 != null)
                {
                    newHaulageCostBand1 = CalculatePriceChange(priceEntry.Type,
                                                               priceEntry.NewPriceType,
                                                               price.HaulageCostBand1.Value,
                                                               priceEntry.NewPriceValue6.Value);
                }
                if (price.HaulageCostBand2 != null && price.HaulageCostBand2 > 0 && priceEntry.NewPriceValue7 != null)
                {
                    newHaulageCostBand2 = CalculatePriceChange(priceEntry.Type,
                                                               priceEntry.NewPriceType,
                                                               price.HaulageCostBand2.Value,
                                                               priceEntry.NewPriceValue7.Value);
                }
                if (price.HaulageCostBand3 != null && price.HaulageCostBand3 > 0 && priceEntry.NewPriceValue8 != null)
                {
                    newHaulageCostBand3 = CalculatePriceChange(priceEntry.Type,
                                                               priceEntry.NewPriceType,
                                                               price.HaulageCostBand3.Value,
                                                               priceEntry.NewPriceValue8.Value);
                }

                // Increase Price and work out which account/address to apply it to
                var savedId = PriceHelper.IncreasePrice(Convert.ToInt32(priceId),
                                                        priceEntry.StartDate.Value,
                                                        priceEntry.PriceEndate, // we need to set this date and it will be placed on the existing price
                                                        newCashPrice,
                                                        newAccountPrice,
                                                        accountIds,
                                                        addressIds,
                                                        newHaulageSellBand1,
                                                        newHaulageSellBand2,
                                                        newHaulageSellBand3,
                                                        newHaulageCostBand1,
                                                        newHaulageCostBand2,
                                                        newHaulageCostBand3,
                                                        false,
                                                        price.BuyOrSell,
                                                        price.MinPrice,
                                                        price.MaxPrice,
                                                        user,
                                                        dc);

                // A null savedId means PriceHelper.IncreasePrice saved nothing. In that case
                // nothing is logged and no bandings are copied, even though new values were worked
                // out above.
                if (savedId != null)
                {
                    // Handle Price band modification
                    decimal? savedMinPrice = null;
                    decimal? savedMaxPrice = null;
                    // These two hold the rescaled min and max. Each stays null when its saved
                    // value is missing or not positive, so the log then gets a null new value for
                    // it.
                    decimal? savedPriceChangeMinMax = null;
                    decimal? savedPriceChangeMaxMin = null;
                    // This stays an empty string unless the min/max branch below finds the saved
                    // price. The log and any banding increases then get an empty account/address
                    // string.
                    var savedAccountAddress = "";

                    // Have to re-get the saved price in this case as there may now have been banding added
                    if (priceEntry.PriceChangeMinMax)
                    {
                        // The filter only matches a saved price that has a min or a max. A saved
                        // price with neither gives null here, and all min/max values stay null.
                        var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId && ((a.MinPrice != null) || (a.MaxPrice != null)));
                        if (savedPrice != null)
                        {
                            // These are the min and max as saved by PriceHelper.IncreasePrice,
                            // which was given the original price's MinPrice and MaxPrice. They are
                            // logged as the old values of the change.
                            savedMinPrice = savedPrice.MinPrice;
                            savedMaxPrice = savedPrice.MaxPrice;

                            // Min/Max
                            if ((savedMinPrice != null) && (savedMinPrice > 0))
                            {
                                // The min is moved with the main value slot, NewPriceValue, the
                                // one used for the cash price. When PriceChangeMinMax is on and a
                                // positive min exists, NewPriceValue must be set, or .Value throws
                                // InvalidOperationException.
                                savedPriceChangeMinMax = CalculatePriceChange(priceEntry.Type,
                                                                              priceEntry.NewPriceType,
                                                                              savedMinPrice.Value,
                                                                              priceEntry.NewPriceValue.Value);
                                // This assigns the new min to the entity tracked by dc. The new
                                // value reaches the database only when the shared context submits
                                // its changes.
                                savedPrice.MinPrice = savedPriceChangeMinMax;
                            }
                            if ((savedMaxPrice != null) && (savedMaxPrice > 0))
                            {
                                // The max is rescaled with the same type and value as the min. So
                                // a band that starts at min 50 and max 200 is moved by the same
                                // rule at both ends.
                                savedPriceChangeMaxMin = CalculatePriceChange(priceEntry.Type,
                                                                              priceEntry.NewPriceType,
                                                                              savedMaxPrice.Value,
                                                                              priceEntry.NewPriceValue.Value);
                                savedPrice.MaxPrice = savedPriceChangeMaxMin;
                            }

                            // Missing parts become empty strings but the separator stays. An
                            // account number of A100 with no address gives "A100, ", and no
                            // account with address 7 gives ", 7".
                            savedAccountAddress = string.Format("{0}, {1}",
                                                                (savedPrice.Account != null) ? savedPrice.Account.AccountNo : "",
                                                                (savedPrice.Address != null) ? savedPrice.Address.AddressNo : "");
                        }
                    }

                    // Save 'PriceUpdate2RunItem' so we can look back on and roll-back
                    SaveRunItemLog(priceEntry.Id,
                                   runStamp,
                                   price.PriceCash,
                                   newCashPrice,
                                   price.PriceAccount,
                                   newAccountPrice,
                                   savedMinPrice,
                                   savedPriceChangeMinMax,
                                   savedMaxPrice,
                                   savedPriceChangeMaxMin,
                                   price.HaulageSellBand1,
                                   newHaulageSellBand1,
                                   price.HaulageSellBand2,
                                   newHaulageSellBand2,
                                   price.HaulageSellBand3,
                                   newHaulageSellBand3,
                                   price.HaulageCostBand1,
                                   newHaulageCostBand1,
                                   price.HaulageCostBand2,
                                   newHaulageCostBand2,
                                   price.HaulageCostBand3,
                                   newHaulageCostBand3,
                                   null,
									null, // Not FOC on materials
                                   null,
                                   null,
                                   null,
                                   null,
                                   null,
                                   null,
                                   null,
                                   null,
                                   null,
                                   priceEntry.NewPriceType,
                                   "", // expecting very specific format on price id
                                   savedAccountAddress, // We don't use the price as the account address here as it can depend on our selections
                                   savedId.ToString(),
                                   savedId.ToString(),
                                   false,
                                   user,
                                   dc);

                    ///
                    /// Price Bands - Increase
                    ///
                    /// Need to create and increase price bands
                    /// Bandings are a bit pricey so if we need to skip on a job
                    /// by job basis we should account for it in the moving processes below (e.g. move banding before increasing them)
                    ///
                    if (priceEntry.IncludePriceBands)
                    {
                        // Get the currently selected price banding list
                        foreach (var banding in dc.PriceBandings.Where(b => b.Deleted == false && b.PriceId == price.Id))
                        {
                            // Each non-deleted banding of the original price is copied onto the
                            // saved price. The copy keeps its quantities, prices and item links.
                            // BandingPeriod is rebuilt by parsing BandingPeriodId's text into
                            // PriceBandingPeriod. The returned id must not be null, because .Value
                            // is used straight after in IncreasePriceBand. That call gets the same
                            // run stamp, user and account/address string as the main price, and
                            // PriceBandingType.Price.
                            var newBandingId = PriceHelper.CreateUpdatePriceBanding(new PriceHelper.CreatePriceBandingArguments()
                            {
                                PriceId = savedId, // Link the newly increased price not the old one
                                AccountPrice = banding.AccountPrice,
                                CashPrice = banding.CashPrice,
                                BandingPeriod = (PriceBandingPeriod)Enum.Parse(typeof(PriceBandingPeriod), banding.BandingPeriodId.ToString()),
                                FromQuantity = banding.FromQuantity,
                                ToQuantity = banding.ToQuantity,
                                MaterialOrderItemId = banding.MaterialOrderItemId,
                                TradeContractItemId = banding.TradeContractItemId
                            }, user, dc);

                            // Increase banding price
                            IncreasePriceBand(priceEntry, PriceBandingType.Price, newBandingId.Value, savedAccountAddress, savedId.ToString(), runStamp, user, dc);
                        }
                    }
                }
            }
        }

        #region Increase Models

        /// <summary>
        /// Holds account and address exclusions as lists of strings, plus a flag for price banding.
        /// </summary>
        public class PriceIncrease
        {
            public List<string> AccountExclusionList { get; set; }
            public List<string> AddressExclusionList { get; set; }
            public bool EnablePriceBanding { get; set; }
        }

        /// <summary>
        /// Wraps a list of PriceEntry items. The constructor starts it empty.
        /// </summary>
        public class PriceIncreases
        {
            List<PriceEntry> Increases = new List<PriceEntry>();

            public PriceIncreases()
            {
                Increases = new List<PriceEntry>();
            }
        }

        /// <summary>
        /// Holds the settings of one price run. Dates and prices are kept as strings, and flags
        /// choose which orders qualify and what happens after the run. Type, TargetType and the
        /// Price slots describe the change to make. Filters narrow what it applies to, and Runs
        /// list the times it has been executed.
        /// </summary>
        public class PriceEntry
        {
            public int? Id { get; set; }
            public string Created { get; set; }
            public string CreatedBy { get; set; }
            public string LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public bool Visible { get; set; }
            /// <summary>
            /// StartDate is kept as a string here, unlike the StartDate of PriceUpdate2 used in
            /// IncreasePrice.
            /// </summary>
            public string StartDate { get; set; }
            public string StartDateWording { get; set; }
            public string Description { get; set; }
            public string CurrentPanel { get; set; }
            public int GeneratedRunCount { get; set; }
            public bool ShowProgress { get; set; }
            public int RunProgressValue { get; set; }
            public string OrdersGreaterThanDate { get; set; }
            public bool OrderMustHaveJob { get; set; }
            public bool OrderMustHaveValue { get; set; }
            public bool MarkReplacedAsComplete { get; set; }
            public bool IncreaseJobsAfterRun { get; set; }
            public string Type { get; set; }
            public string TargetType { get; set; }
            public string PriceModificationType { get; set; }
            public string PriceModificationType2 { get; set; }
            public string Price { get; set; }
            public string Price2 { get; set; } 
            public string Price3 { get; set; }
            public string Price4 { get; set; }
            public string Price5 { get; set; }
            public string Price6 { get; set; } 
            public string Price7 { get; set; }
            public string Price8 { get; set; }
            public string Price9 { get; set; }
            public string Price10 { get; set; }
            public bool IncludePriceBands { get; set; }
            public string PBWAboveKGChange { get; set; }
            public string SkipOrderChargesPPU { get; set; }
            public string SkipOrderChargesQty { get; set; }
            public string PriceEndate { get; set; }
            /// <summary>
            /// This flag selects the min/max rescaling path in IncreasePrice. There the saved
            /// price's MinPrice and MaxPrice are moved by the main price value.
            /// </summary>
            public bool PriceChangeMinMax { get; set; }
            public bool OrderAddTonnage { get; set; }
            public string ScheduledDate { get; set; }
            public string ScheduledBy { get; set; }
            public string ScheduledStatus { get; set; }
            public string ScheduledStarted { get; set; }
            public string ScheduledFinished { get; set; }
            public bool PriceRun { get; set; }
            public string EmailTo { get; set; }
            /// <summary>
            /// Filters and Runs are created empty by the constructor. Code reading a new PriceEntry
            /// can therefore loop over them without checking for null.
            /// </summary>
            public List<Filter> Filters { get; set; }
            public List<Run> Runs { get; set; }

            /// <summary>
            /// The defaults give a new entry the "new" panel, an empty description, an "order"
            /// target and no progress. Other strings and ints keep the language defaults of null
            /// and 0.
            /// </summary>
            public PriceEntry()
            {
                Filters = new List<Filter>();
                Runs = new List<Run>();
                CurrentPanel = "new";
                Description = "";
                TargetType = "order"; // Needed for older Price entries as this was added at a later date
                ShowProgress = false;
                RunProgressValue = 0;
            }
        }

        /// <summary>
        /// One filter on a price entry. Values is a single string, and Include is a flag stored
        /// alongside the type.
        /// </summary>
        public class Filter
        {
            public string Type { get; set; }
            public string Values { get; set; }
            public bool Include { get; set; }
        }

        /// <summary>
        /// One execution of a price entry. It holds a string id, an item count, and whether the run
        /// was rolled back.
        /// </summary>
        public class Run
        {
            public string Id { get; set; }
            public int Count { get; set; }
            public bool HasBeenRolledBack { get; set; }
        }

        /// <summary>
        /// One logged change with its old and new price. Applied and rolled-back details are plain
        /// strings, and Id is nullable.
        /// </summary>
        public class RunItem
        {
            public long? Id { get; set; }
            public string OrderId { get; set; }
            public string OrderNo { get; set; }
            public string Reference { get; set; }
            public string Reference2 { get; set; }
            public decimal? OldPrice { get; set; }
            public decimal? NewPrice { get; set; }
            public string Applied { get; set; }
            public string AppliedBy { get; set; }
            public string RolledBack { get; set; }
            public string RolledBackBy { get; set; }
        }

        /// <summary>
        /// A flat row describing a skip order. It holds delivery address lines, product details and
        /// the separate delivery, exchange, collection, wait-and-load and rep prices, plus tonnage
        /// charge settings.
        /// </summary>
        public class SkipOrderIncreaseData
        {
            public long Id { get; set; }
            public string OrderNo { get; set; }
            public DateTime? Created { get; set; }
            public bool CashSale { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Zone { get; set; }
            public string Outlet { get; set; }
            public string CustOrderNo { get; set; }
            public decimal? DeliveryPrice { get; set; }
            public decimal? ExchangePrice { get; set; }
            public decimal? CollectionPrice { get; set; }
            public decimal? WaitandLoadPrice { get; set; }
            public decimal? RepPrice { get; set; }
            public bool TonnageCharge { get; set; }
            public decimal? TonnageChargeValue { get; set; }
            public decimal? TonnageMin { get; set; }
            public decimal? TonnageMax { get; set; }
            public decimal? TonnageOverTNS { get; set; }
            public string AddressType { get; set; }
            public bool Broker { get; set; }
        }

        /// <summary>
        /// Inherits every skip order field and adds one charge line: its item descriptions, price
        /// per unit, quantity, total and a single-character BuySell marker.
        /// </summary>
        public class SkipOrderChargesData : SkipOrderIncreaseData
        {
            public string ProductItem { get; set; }
            public string UnitItem { get; set; }
            public string OutletItem { get; set; }
            public decimal? PPU { get; set; }
            public string Ref { get; set; }
            public DateTime? Date { get; set; }
            public decimal? Qty { get; set; }
            public decimal? Total { get; set; }
            public char BuySell { get; set; }
            public string CustomerOrderNumber { get; set; }
        }

        /// <summary>
        /// A flat row for one material order item. OrderId and OrderItemId are both kept so an item
        /// can be traced back to its order.
        /// </summary>
        public class MaterialOrderIncreaseData
        {
            public long OrderId { get; set; }
            public long OrderItemId { get; set; }
            public string OrderNo { get; set; }
            public DateTime? Created { get; set; }
            public DateTime? Date { get; set; }
            public bool CashSale { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string Product { get; set; }
            public string Zone { get; set; }
            public string Unit { get; set; }
            public string Outlet { get; set; }
            public string CustOrderNo { get; set; }
            public string ItemCustOrderNo { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? HaulSellUnitPrice { get; set; }
            public decimal? HaulBuyUnitPrice { get; set; }
            public decimal? PPU { get; set; }
            public string AddressType { get; set; }
            public bool Broker { get; set; }
            public string PriceGroup { get; set; }
            public int? PriceUpdateTypeValue { get; set; }
            /// <summary>
            /// This is read-only and computed on every read from PriceUpdateTypeValue through
            /// PriceHelper.GetPriceUpdateType. Set PriceUpdateTypeValue to change it.
            /// </summary>
            public string PriceUpdateType { get { return PriceHelper.GetPriceUpdateType(PriceUpdateTypeValue); }}
            public DateTime? PriceUpdateFixedToValue { get; set; }
            /// <summary>
            /// Gives an empty string when no fixed-to date is set. Otherwise it gives the date
            /// formatted by ToShortDateString, which follows the current culture's short date
            /// pattern.
            /// </summary>
            public string PriceUpdateFixedTo { get{ return PriceUpdateFixedToValue.HasValue ? PriceUpdateFixedToValue.Value.ToShortDateString() : "";} }
            public string VehicleType { get; set; }
            public string Supplier { get; set; }
        }

        /// <summary>
        /// Has the same order, address and price fields as MaterialOrderIncreaseData, plus concrete
        /// mix details and a Margin value.
        /// </summary>
        public class RMCOrderIncreaseData
        {
            public long OrderId { get; set; }
            public long OrderItemId { get; set; }
            public string OrderNo { get; set; }
            public DateTime? Created { get; set; }
            public DateTime? Date { get; set; }
            public bool CashSale { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string Product { get; set; }
            public string Zone { get; set; }
            public string Unit { get; set; }
            public string Outlet { get; set; }
            public string ConcreteGrade { get; set; }
            public string AggregateType { get; set; }
            public string AggregateSize { get; set; }
            public string CementType { get; set; }
            public string SlumpClass { get; set; }
            public int? Slump { get; set; }
            public decimal? WaterCemetRatio { get; set; }
            public string MixType { get; set; }
            public decimal? NewtonStrength { get; set; }
            public string BatchBookRef { get; set; }
            public string CustOrderNo { get; set; }
            public string ItemCustOrderNo { get; set; }
            public decimal? ProductPrice { get; set; }
            public decimal? HaulSellUnitPrice { get; set; }
            public decimal? HaulBuyUnitPrice { get; set; }
            public decimal? PPU { get; set; }
            public string AddressType { get; set; }
            public bool Broker { get; set; }
            public string PriceGroup { get; set; }
            public int? PriceUpdateTypeValue { get; set; }
            public decimal? Margin { get; set; }
            /// <summary>
            /// Like the material row, this is derived on read from PriceUpdateTypeValue and has no
            /// setter of its own.
            /// </summary>
            public string PriceUpdateType { get { return PriceHelper.GetPriceUpdateType(PriceUpdateTypeValue); } }
            public DateTime? PriceUpdateFixedToValue { get; set; }
            public string PriceUpdateFixedTo { get { return PriceUpdateFixedToValue.HasValue ? PriceUpdateFixedToValue.Value.ToShortDateString() : ""; } }
            public string VehicleType { get; set; }
            public string Supplier { get; set; }
        }

        /// <summary>
        /// A flat row for one stored price. It has cash and account prices, min and max, and three
        /// haulage sell and three haulage cost values, the same number of bands that IncreasePrice
        /// handles. DateFrom and DateTo are strings.
        /// </summary>
        public class SkipPriceIncreaseData
        {
            public long Id { get; set; }
            public DateTime? Created { get; set; }
            public decimal? PriceCash { get; set; }
            public decimal? PriceAccount { get; set; }
            public string DateFrom { get; set; }
            public string DateTo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressLine4 { get; set; }
            public string AddressPostcode { get; set; }
            public string Supplier { get; set; }
            public string Container { get; set; }
            public string Product { get; set; }
            public string Zone { get; set; }
            public string UnitOfSale { get; set; }
            public string Outlet { get; set; }
            public string CustOrderNo { get; set; }
            public string PriceGroup { get; set; }
            public string WasteType { get; set; }
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }
            public decimal? HaulSell1 { get; set; }
            public decimal? HaulSell2 { get; set; }
            public decimal? HaulSell3 { get; set; }
            public decimal? HaulCost1 { get; set; }
            public decimal? HaulCost2 { get; set; }
            public decimal? HaulCost3 { get; set; }
        }

        /// <summary>
        /// A flat row for one trade contract item. It has contract dates, unit price and frequency
        /// with their overrides, pay-by-weight settings and a MaxPrice.
        /// </summary>
        public class SkipTradeIncreaseData
        {
            public long Id { get; set; }
            public string ContractNo { get; set; }
            public DateTime? Created { get; set; }
            public DateTime? ContractStartDate { get; set; }
            public DateTime? ContractEndDate { get; set; }
            public int? ContractFrequencyId { get; set; }
            /// <summary>
            /// Gives "no type" when ContractFrequencyId is null. Otherwise it returns the name from
            /// InvoiceBase.GetInvoiceFrequencyType for that id.
            /// </summary>
            public string ContractFrequency { get { return ContractFrequencyId.HasValue ? InvoiceBase.GetInvoiceFrequencyType(ContractFrequencyId.Value) : "no type"; } }
            public DateTime? ContractItemStartDate { get; set; }
            public bool CashSale { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Unit { get; set; }
            public string Zone { get; set; }
            public string Outlet { get; set; }
            public string CustOrderNo { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? UnitPriceOverride { get; set; }
            public string Frequency { get; set; }
            public string FrequencyOverride { get; set; }
            public bool Broker { get; set; }
            public string AddressType { get; set; }
            public bool PayByWeight { get; set; }
            public decimal? PBWRate { get; set; }
            public decimal? PBWAbove { get; set; }
            public string PBWTimePeriod { get; set; }
            public decimal? MaxPrice { get; set; }
        }

        /// <summary>
        /// A flat row for one zone rate, with three sell values and three buy values. DateFrom is
        /// kept as a string.
        /// </summary>
        public class ZoneRateIncreaseData
        {
            public long Id { get; set; }
            public string Zone { get; set; }
            public string Outlet { get; set; }
            public string DateFrom { get; set; }
            public string PayCode { get; set; }
            public string Haulier { get; set; }
            public string VehicleType { get; set; }
            public decimal? Sell1 { get; set; }
            public decimal? Sell2 { get; set; }
            public decimal? Sell3 { get; set; }
            public decimal? Buy1 { get; set; }
            public decimal? Buy2 { get; set; }
            public decimal? Buy3 { get; set; }
        }

        /// <summary>
        /// Groups a filter's type with a string of fields and a single string value.
        /// </summary>
        public class FilterGroup
        {
            public string Type { get; set; }
            public string Fields { get; set; }
            public string Value { get; set; }
        }

            #endregion
        }
    }
