/*
 * Looks up skip order prices in the price tables and either writes them back onto skip orders or
 * compares them with the order's stored values. CaclCostBase builds the arguments for one lookup
 * at one level. CalcCost and CalcTonnageCost call it repeatedly, walking address, account and
 * system levels in turn and stopping at the first result that passes the zero-value test. The
 * public wrappers CalculateSkipCost and CalculateTonnageCost repeat the whole walk without the
 * waste type when the first walk yields nothing. UpdateOrderPrices and CompareOrderWithPriceFile
 * run that walk for each unit code (DEL, EXC, COL, WL, REP), and UpdateOrderPrices also runs it
 * for tonnage. GeneratePricesFromOrder and GenerateMissingWLPrices go the other way, creating
 * price records from values already on orders, and every method works through the caller's
 * ZalroniaDataContext.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.Prices
{
    /// <summary>
    /// Only static members and no fields, so no state is kept between calls; everything is read and
    /// written through the data context passed in.
    /// </summary>
    public class SkipPriceHelper
    {
        /// <summary>
        /// Result of a tonnage lookup, built only in CalcTonnageCost from the first accepted
        /// PriceResult; quantity limits are carried as strings so an absent limit becomes an empty
        /// string rather than null.
        /// </summary>
        public class TonnageOut
        {
            /// <summary>
            /// Id of the accepted price record; above zero whenever an instance is built, since the
            /// acceptance test requires Id &gt; 0.
            /// </summary>
            public int PriceId { get; set; }
            /// <summary>
            /// Cash price for cash jobs, account price otherwise; can be 0 when zero prices are
            /// allowed or when only the other price passed the value test.
            /// </summary>
            public decimal? Value { get; set; }
            /// <summary>
            /// Copied from PriceResult.Reference; UpdateOrderPrices parses it with
            /// Convert.ToDecimal, treating an empty string as 0, and a non-numeric value there
            /// throws into that method's catch.
            /// </summary>
            public string OverTonnes { get; set; }
            
            /// <summary>
            /// TonnageMinQty as text, or an empty string when the record has none.
            /// </summary>
            public string MinQty { get; set; }
            /// <summary>
            /// Built the same way as MinQty, from TonnageMaxQty.
            /// </summary>
            public string MaxQty { get; set; }
            /// <summary>
            /// UpdateOrderPrices turns this into the order's TonnageBuySell character through
            /// ToDefaultedChar with 'S'.
            /// </summary>
            public string BuyOrSell { get; set; }
            /// <summary>
            /// Copied unchanged from PriceResult.CustomerOrderNo.
            /// </summary>
            public string CustOrderNo { get; set; }
        }

        /// <summary>
        /// Runs the address/account/system walk once with the given waste type and, if that yields
        /// no value, once more with wasteTypeId null. productId must have a value because CalcCost
        /// reads productId.Value. Example: no record for waste type 7 at any level, then the second
        /// walk without a waste type finds a system price of 95 and returns it with PriceLevel
        /// System.
        /// </summary>
        public static PriceHelper.PriceResultSmall CalculateSkipCost(string fallbackUnitOfSale, int? productId, int? wasteTypeId, int? supplierId,
            int? zoneId, int? outletId, int? unitOfSaleId, int? addressId, int? accountId, bool tempAccSelected, 
            bool debugMode, bool cashJob, DateTime? jobDate, bool allowZeroValue, ZalroniaDataContext dc)
        {
            // First walk with every argument as given.
            PriceHelper.PriceResultSmall newPrice = CalcCost(fallbackUnitOfSale,productId, wasteTypeId, supplierId,
            zoneId, outletId, unitOfSaleId, addressId, accountId, tempAccSelected,
            debugMode, cashJob, jobDate, allowZeroValue, dc);

            // CalcCost returns an object on every path, so in practice this tests Value. Value
            // stays null when every level failed, or when a level found a record whose prices were
            // rejected.
            if(newPrice == null || !newPrice.Value.HasValue)
            {
                // Same arguments except wasteTypeId; if this also fails, the caller receives Value
                // null and PriceId 0.
                newPrice = CalcCost(fallbackUnitOfSale, productId, null, supplierId,
                zoneId, outletId, unitOfSaleId, addressId, accountId, tempAccSelected,
                debugMode, cashJob, jobDate, allowZeroValue, dc);
            }

            // The second walk's result is returned as is, even when it is empty too.
            return newPrice;
        }


        /// <summary>
        /// Walks up to six lookups in a fixed order: address, address with fallback unit, account,
        /// account with fallback unit, system, system with fallback unit. A later step runs only
        /// while no record has been found at all (priceResult null or Id 0). A record that is found
        /// but whose prices fail the value test stops the walk and leaves Value null. The two flags
        /// passed to CaclCostBase select the level: (true,false) address, (true,true) account,
        /// (false,false) system.
        /// </summary>
        private static PriceHelper.PriceResultSmall CalcCost(string fallbackUnitOfSale, int? productId, int? wasteTypeId, int? supplierId,
            int? zoneId, int? outletId, int? unitOfSaleId, int? addressId, int? accountId, bool tempAccSelected,
            bool debugMode, bool cashJob, DateTime? jobDate, bool allowZeroValue, ZalroniaDataContext dc)
        {
            
            // Starts empty; only an accepted lookup fills it, so an unchanged object means no
            // usable price.
            var tempResult = new PriceHelper.PriceResultSmall() { PriceId = 0, StartDate = null, Value = null };

            PriceHelper.PriceResult priceResult = null;
            // Address-level lookup with the requested unit; productId.Value throws when productId
            // is null.
            priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
            zoneId, outletId, unitOfSaleId, addressId, accountId, true, false, tempAccSelected, debugMode, jobDate, null, dc);

            // Acceptance test used at every step: a record with a positive Id and at least one
            // price above 0, or at least 0 when zero prices are allowed. Either price passing is
            // enough, although only the one matching cashJob is returned. Example: cash 0, account
            // 40, cashJob true, allowZeroValue false is accepted with Value 0. PriceCash.Value is
            // readable because CaclCostBase replaces null prices with 0.
            if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
            {
                
                // Cash jobs take the cash price, all others the account price.
                tempResult.Value = cashJob ? priceResult.PriceCash : priceResult.PriceAccount;
                tempResult.PriceId = priceResult.Id;
                tempResult.StartDate = priceResult.StartDate;
                // Tells callers such as CompareOrderWithPriceFile which level supplied the price.
                tempResult.PriceLevel = "Address";
            }
            else
            {
                // The fallback unit is tried only when nothing at all was found with the requested
                // unit; a found but rejected record is not retried with another unit.
                if (!string.IsNullOrEmpty(fallbackUnitOfSale) && (priceResult == null || priceResult.Id == 0))
                {
                    // The fallback code is resolved to an id on each attempt; every other argument
                    // matches the address-level call.
                    priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                          zoneId, outletId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode(fallbackUnitOfSale, dc), addressId, accountId, true, false, tempAccSelected, debugMode, jobDate, null, dc);

                    if (priceResult != null && priceResult.Id > 0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
                    {
                        tempResult.Value = cashJob ? priceResult.PriceCash : priceResult.PriceAccount;
                        tempResult.PriceId = priceResult.Id;
                        tempResult.StartDate = priceResult.StartDate;
                        tempResult.PriceLevel = "Address";
                    }
                }
                
                // Also reached after the fallback attempt, so this checks whether either address
                // attempt found a record; a found one, even if rejected, ends the walk here.
                if (priceResult == null || priceResult.Id == 0)
                {
                    // no price on address level -> try again on account level
                    priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                    zoneId, outletId, unitOfSaleId, null, accountId, true, true, tempAccSelected, debugMode, jobDate, null, dc);

                    // Account-level result: withAccount true and addressId null, so CaclCostBase
                    // keeps the account id and drops the address.
                    if (priceResult != null && priceResult.Id > 0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
                    {
                        tempResult.Value = cashJob ? priceResult.PriceCash : priceResult.PriceAccount;
                        tempResult.PriceId = priceResult.Id;
                        tempResult.StartDate = priceResult.StartDate;
                        tempResult.PriceLevel = "Account";
                    }
                    else
                    {
                        // Same fallback-unit rule as at address level, now for the account lookup.
                        if (!string.IsNullOrEmpty(fallbackUnitOfSale) && (priceResult == null || priceResult.Id == 0))
                        {
                            priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                          zoneId, outletId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode(fallbackUnitOfSale, dc), null, accountId, true, true, tempAccSelected, debugMode, jobDate, null, dc);

                            if (priceResult != null && priceResult.Id > 0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
                            {
                                tempResult.Value = cashJob ? priceResult.PriceCash : priceResult.PriceAccount;
                                tempResult.PriceId = priceResult.Id;
                                tempResult.StartDate = priceResult.StartDate;
                                tempResult.PriceLevel = "Account";
                            }
                        }

                        // System level runs only when neither account attempt found a record.
                        if (priceResult == null || priceResult.Id == 0)
                        {
                            // no valid price yet -> try on system level
                            priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                        zoneId, outletId, unitOfSaleId, null, accountId, false, false, tempAccSelected, debugMode, jobDate, null, dc);

                            // System level passes (false,false): CaclCostBase clears both the
                            // account and the address id but still passes the account's price
                            // group id.
                            if (priceResult != null && priceResult.Id > 0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
                            {
                                tempResult.Value = cashJob ? priceResult.PriceCash : priceResult.PriceAccount;
                                tempResult.PriceId = priceResult.Id;
                                tempResult.StartDate = priceResult.StartDate;
                                tempResult.PriceLevel = "System";
                            }
                            else
                            {
                                // Last attempt, at system level with the fallback unit; if it
                                // fails as well, the empty tempResult is returned.
                                if (!string.IsNullOrEmpty(fallbackUnitOfSale) && (priceResult == null || priceResult.Id == 0))
                                {
                                    priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                                 zoneId, outletId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode(fallbackUnitOfSale, dc), null, accountId, false, false, tempAccSelected, debugMode, jobDate, null, dc);

                                    if (priceResult != null && priceResult.Id > 0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
                                    {
                                        tempResult.Value = cashJob ? priceResult.PriceCash : priceResult.PriceAccount;
                                        tempResult.PriceId = priceResult.Id;
                                        tempResult.StartDate = priceResult.StartDate;
                                        tempResult.PriceLevel = "System";
                                    }
                                }

                            }
                        }

                    }
                }
            }

            // Non-null on every path; Value is null when nothing was accepted.
            return tempResult;
        }

        /// <summary>
        /// Runs the tonnage walk with the waste type and, when it returns null, once more without
        /// it; null from both means no tonnage price. There is no unit parameter because
        /// CalcTonnageCost always looks up the KG unit.
        /// </summary>
        public static SkipPriceHelper.TonnageOut CalculateTonnageCost(int? productId, int? wasteTypeId, int? supplierId,
            int? zoneId, int? outletId, int? addressId, int? accountId, bool tempAccSelected,
            bool debugMode, bool cashJob, DateTime? jobDate, bool allowZeroPrice, ZalroniaDataContext dc)
        {
            SkipPriceHelper.TonnageOut tempResult = CalcTonnageCost(productId, wasteTypeId, supplierId, zoneId, outletId, addressId, accountId, tempAccSelected, debugMode, cashJob, jobDate, allowZeroPrice, dc);
            // CalcTonnageCost returns null only when no step was accepted, so null is the sole
            // retry trigger.
            if (tempResult == null)
            {
                tempResult = CalcTonnageCost(productId, null, supplierId, zoneId, outletId, addressId, accountId, tempAccSelected, debugMode, cashJob, jobDate, allowZeroPrice, dc);
            }
            return tempResult;
        }



        /// <summary>
        /// Tries up to six lookups at address, account and system level, each first with the
        /// product and then with productId null, and returns the first one that passes the
        /// acceptance test. Unlike CalcCost, a rejected record does not stop the walk; the next
        /// step is still tried. The setting read below can switch off the product-less steps.
        /// </summary>
        private static SkipPriceHelper.TonnageOut CalcTonnageCost(int? productId, int? wasteTypeId, int? supplierId,
            int? zoneId, int? outletId, int? addressId, int? accountId, bool tempAccSelected,
            bool debugMode, bool cashJob, DateTime? jobDate, bool allowZeroValue, ZalroniaDataContext dc)
        {
            // Tonnage prices are always looked up under the unit-of-sale code KG, whatever unit
            // the order uses.
            int? unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc);

            // When this setting converts to true, the three lookups with productId null are
            // skipped.
            bool disableWithoutProduct = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptonnagedisbalewithoutproduct", dc), false);

            // Address level with the product; productId.Value throws if productId is null.
            PriceHelper.PriceResult priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                zoneId, outletId, unitId, addressId, accountId, true, false, tempAccSelected, debugMode, jobDate, null, dc);

            // Same acceptance test as in CalcCost; the first step that passes builds and returns a
            // TonnageOut at once.
            if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
            {
                // Null tonnage limits become empty strings so readers need no null checks.
                SkipPriceHelper.TonnageOut tempResult = new SkipPriceHelper.TonnageOut()
                {
                    Value = (cashJob ? priceResult.PriceCash : priceResult.PriceAccount),
                    OverTonnes = priceResult.Reference,
                    MinQty = priceResult.TonnageMinQty == null ? "" : priceResult.TonnageMinQty.ToString(),
                    MaxQty = priceResult.TonnageMaxQty == null ? "" : priceResult.TonnageMaxQty.ToString(),
                    BuyOrSell = priceResult.BuyOrSell,
                    CustOrderNo = priceResult.CustomerOrderNo,
                    PriceId = priceResult.Id
                };

                return tempResult;
            }

            // no price for selected product -> try on address level without product
            if (!disableWithoutProduct)
            {
                // Same address lookup, with productId null.
                priceResult = SkipPriceHelper.CaclCostBase(null, wasteTypeId, supplierId,
                    zoneId, outletId, unitId, addressId, accountId, true, false, tempAccSelected, debugMode, jobDate, null, dc);
            }

            // When the product-less lookup was skipped, priceResult still holds the rejected
            // address result, so this test fails again and control moves on to account level.
            if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
            {
                SkipPriceHelper.TonnageOut tempResult = new SkipPriceHelper.TonnageOut()
                {
                    Value = (cashJob ? priceResult.PriceCash : priceResult.PriceAccount),
                    OverTonnes = priceResult.Reference,
                    MinQty = priceResult.TonnageMinQty == null ? "" : priceResult.TonnageMinQty.ToString(),
                    MaxQty = priceResult.TonnageMaxQty == null ? "" : priceResult.TonnageMaxQty.ToString(),
                    BuyOrSell = priceResult.BuyOrSell,
                    CustOrderNo = priceResult.CustomerOrderNo,
                    PriceId = priceResult.Id
                };

                return tempResult;
            }

            // no price on address level -> try again on account level
            priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                zoneId, outletId, unitId, null, accountId, true, true, tempAccSelected, debugMode, jobDate, null, dc);

            // Account-level result with the product; the address id has been dropped in
            // CaclCostBase.
            if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
            {
                SkipPriceHelper.TonnageOut tempResult = new SkipPriceHelper.TonnageOut()
                {
                    Value = (cashJob ? priceResult.PriceCash : priceResult.PriceAccount),
                    OverTonnes = priceResult.Reference,
                    MinQty = priceResult.TonnageMinQty == null ? "" : priceResult.TonnageMinQty.ToString(),
                    MaxQty = priceResult.TonnageMaxQty == null ? "" : priceResult.TonnageMaxQty.ToString(),
                    BuyOrSell = priceResult.BuyOrSell,
                    CustOrderNo = priceResult.CustomerOrderNo,
                    PriceId = priceResult.Id
                };

                return tempResult;
            }

            // Account level without the product, skipped when the setting is on.
            if (!disableWithoutProduct)
            {
                priceResult = SkipPriceHelper.CaclCostBase(null, wasteTypeId, supplierId,
                    zoneId, outletId, unitId, null, accountId, true, true, tempAccSelected, debugMode, jobDate, null, dc);
            }

            // As at address level, a skipped lookup means the previous rejected result is tested
            // again here.
            if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
            {
                SkipPriceHelper.TonnageOut tempResult = new SkipPriceHelper.TonnageOut()
                {
                    Value = (cashJob ? priceResult.PriceCash : priceResult.PriceAccount),
                    OverTonnes = priceResult.Reference,
                    MinQty = priceResult.TonnageMinQty == null ? "" : priceResult.TonnageMinQty.ToString(),
                    MaxQty = priceResult.TonnageMaxQty == null ? "" : priceResult.TonnageMaxQty.ToString(),
                    BuyOrSell = priceResult.BuyOrSell,
                    CustOrderNo = priceResult.CustomerOrderNo,
                    PriceId = priceResult.Id
                };

                return tempResult;
            }

            // no valid price yet -> try on system level
            priceResult = SkipPriceHelper.CaclCostBase(productId.Value, wasteTypeId, supplierId,
                zoneId, outletId, unitId, null, accountId, false, false, tempAccSelected, debugMode, jobDate, null, dc);

            // System level with the product; the account and address ids are cleared inside
            // CaclCostBase.
            if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
            {
                SkipPriceHelper.TonnageOut tempResult = new SkipPriceHelper.TonnageOut()
                {
                    Value = (cashJob ? priceResult.PriceCash : priceResult.PriceAccount),
                    OverTonnes = priceResult.Reference,
                    MinQty = priceResult.TonnageMinQty == null ? "" : priceResult.TonnageMinQty.ToString(),
                    MaxQty = priceResult.TonnageMaxQty == null ? "" : priceResult.TonnageMaxQty.ToString(),
                    BuyOrSell = priceResult.BuyOrSell,
                    CustOrderNo = priceResult.CustomerOrderNo,
                    PriceId = priceResult.Id
                };

                return tempResult;
            }

            // Final product-less system lookup; its test sits inside the block, so it only runs
            // when the lookup did.
            if (!disableWithoutProduct)
            {
                priceResult = SkipPriceHelper.CaclCostBase(null, wasteTypeId, supplierId,
                    zoneId, outletId, unitId, null, accountId, false, false, tempAccSelected, debugMode, jobDate, null, dc);

                if (priceResult != null && priceResult.Id>0 && (allowZeroValue ? (priceResult.PriceCash.Value >= 0 || priceResult.PriceAccount.Value >= 0) : (priceResult.PriceCash.Value > 0 || priceResult.PriceAccount.Value > 0)))
                {
                    SkipPriceHelper.TonnageOut tempResult = new SkipPriceHelper.TonnageOut()
                    {
                        Value = (cashJob ? priceResult.PriceCash : priceResult.PriceAccount),
                        OverTonnes = priceResult.Reference,
                        MinQty = priceResult.TonnageMinQty == null ? "" : priceResult.TonnageMinQty.ToString(),
                        MaxQty = priceResult.TonnageMaxQty == null ? "" : priceResult.TonnageMaxQty.ToString(),
                        BuyOrSell = priceResult.BuyOrSell,
                        CustOrderNo = priceResult.CustomerOrderNo,
                        PriceId = priceResult.Id
                    };

                    return tempResult;
                }
            }

            // Reached when every step tried was rejected; CalculateTonnageCost then retries
            // without the waste type.
            return null;//no valid tonnage price
        }





        /// <summary>
        /// Builds the arguments for one price lookup at the level chosen by the two flags, runs
        /// PriceHelper.GetProductPrice and sets null prices to 0. checkOnlyAccAddValues and
        /// withAccount decide which ids are kept. Address level (true,false) keeps the address and
        /// drops the account; account level (true,true) keeps the account and drops the address;
        /// system level (false,false) drops both. Example: accountId 12 and addressId 30 at account
        /// level give AccountId 12 and AddressId null.
        /// </summary>
        public static PriceHelper.PriceResult CaclCostBase(int? productId, int? wasteTypeId, int? supplierId,
            int? zoneId, int? outletId, int? unitOfSaleId, int? addressId, int? accountId, bool checkOnlyAccAddValues,
            bool withAccount, bool tempAccSelected, bool debugMode, DateTime? jobDate, decimal? jobQuantity, ZalroniaDataContext dc)
        {
            // A new PriceHelper is created on each call; its ParametersUsed is read after the
            // lookup for the debug log.
            PriceHelper priceHelper = new PriceHelper();
            int? priceGroupId = null;
            if (accountId.HasValue)
            {
                // The price group is read before the account id may be cleared, so address and
                // system lookups still carry the account's price group.
                priceGroupId = AccountHelper.GetPriceGroupIdFromAccountId(accountId, dc);
                if (!withAccount)
                {
                    accountId = null;
                }
            }
            // A temporary account selection never searches by address, whatever level was asked
            // for.
            if (tempAccSelected)
            {
                addressId = null;
            }
            else
            {
                // The address id is kept only for the address-level combination; every other
                // combination clears it.
                if (!withAccount && checkOnlyAccAddValues)
                {
                    // address level lookup: keep addressId
                }
                else
                {
                    addressId = null;
                }
            }



            // Supplier, zone, outlet, waste type, unit and date pass through unchanged at every
            // level.
            PriceHelper.ProductPriceArguments args = new PriceHelper.ProductPriceArguments()
            {
                ProductId = productId,
                UnitId = unitOfSaleId,
                WasteTypeId = wasteTypeId,
                AddressId = addressId,
                AccountId = accountId,
                OutletId = outletId,
                ZoneId = zoneId,
                PriceGroupId = priceGroupId,
                IsSupplierId = supplierId,
                CheckOnlyAccAddValues = checkOnlyAccAddValues,
                JobDate = jobDate,
                JobQuantity = jobQuantity
            };

            // May return null; the callers' acceptance test treats null as not found.
            PriceHelper.PriceResult priceResult = priceHelper.GetProductPrice(args, dc);

            if (priceResult != null)
            {

                // Nulls become 0 so callers can read PriceCash.Value and PriceAccount.Value
                // directly; a missing price then counts as zero in the value test.
                if (!priceResult.PriceCash.HasValue)
                {
                    priceResult.PriceCash = 0;
                }
                if (!priceResult.PriceAccount.HasValue)
                {
                    priceResult.PriceAccount = 0;
                }
            }
            

            // Debug mode logs the parameters used and the prices found, even when nothing was
            // found, in which case the price text is empty.
            if(debugMode)
            {

                string message = "";

                if(priceResult != null)
                {
                    message = " Cash Price: " + (priceResult.PriceCash == null ? "" : priceResult.PriceCash.ToString());
                    message += " Account Price: " + (priceResult.PriceAccount == null ? "" : priceResult.PriceAccount.ToString());
                    
                }

                // Logged under LogType.SkipsBespoke with no account, address or reference id.
                LogHelper.Log(LogAction.PriceLookup, priceHelper.ParametersUsed +message, null, null, null, LogType.SkipsBespoke, dc);
                
            }

            return priceResult;
        }

        /// <summary>
        /// Recalculates each charge on one skip order from the price tables and writes back only
        /// values that changed, recording old and new values in a change text. A new value replaces
        /// the old one only if it differs and either replaceWithZero is set or it is above 0.
        /// Example: stored DeliveryPrice 80 and looked-up 0 with replaceWithZero false keeps 80.
        /// Returns true only when something changed and was saved, and false for a missing order,
        /// no changes or any exception.
        /// </summary>
        public static bool UpdateOrderPrices(long orderId, string _dateDue, bool replaceWithZero, string user, ZalroniaDataContext dc)
        {
            try
            {
                SkipOrder order = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();
                if (order != null)
                {
                    // Without a date argument the order's own date is used; it is turned into text
                    // here and parsed back below.
                    if (string.IsNullOrEmpty(_dateDue))
                    {
                        _dateDue = order.Date.ToString();
                    }
                    // If the date text is still empty, nothing is recalculated and false is
                    // returned.
                    if (!string.IsNullOrEmpty(_dateDue))
                    {
                        // Convert.ToDateTime parses with the current culture; unparsable text
                        // throws and the outer catch returns false.
                        DateTime date = Convert.ToDateTime(_dateDue);
                        // Two separate settings: this one governs the DEL, EXC, COL, WL and REP
                        // lookups, the next one only tonnage.
                        bool allowZeroValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceallowzeroprices", dc), false);
                        bool allowZeroValueSkipTonnage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceallowzeropriceskiptonnage", dc), false);

                        PriceHelper.PriceResultSmall cost = null;

                        // Collects one fragment for each changed value; whether it is empty
                        // decides whether the order is saved.
                        StringBuilder sb = new StringBuilder();

                        // DEL is looked up only when that unit is chargeable for the order's cash
                        // or account type; otherwise cost stays null and the delivery price is
                        // left as is.
                        if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("DEL", order.CashSale, dc))
                        {
                            // Falls back to the EACH unit when no DEL record is found.
                            cost = SkipPriceHelper.CalcValue(order, "DEL", "EACH", date, false, allowZeroValue, dc);
                        }
                        // Example: cost 95 with DeliveryPrice 90 appends ", DEL old 90, DEL new
                        // 95" and stores 95 with its price id.
                        if (cost != null && cost.Value.HasValue && (cost.Value != order.DeliveryPrice) && (replaceWithZero || (cost.Value > 0)))
                        {
                            sb.Append(string.Format(", DEL old {0}, DEL new {1}", order.DeliveryPrice, cost.Value));
                            order.DeliveryPrice = cost.Value;
                            order.DelPriceId = cost.PriceId;
                        }
                        
                        // Reset before each unit so one unit's result is never applied to the next
                        // field.
                        cost = null;
                        if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("EXC", order.CashSale, dc))
                        {
                            cost = SkipPriceHelper.CalcValue(order, "EXC", "EACH", date, false, allowZeroValue, dc);
                        }
                        if (cost != null && cost.Value.HasValue && (cost.Value != order.ExchangePrice) && (replaceWithZero || (cost.Value>0)))
                        {
                            sb.Append(string.Format(", EXC old {0}, EXC new {1}", order.ExchangePrice, cost.Value));
                            order.ExchangePrice = cost.Value;
                            order.ExcPriceId = cost.PriceId;
                        }
                        
                        cost = null;
                        if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("COL", order.CashSale, dc))
                        {
                            cost = SkipPriceHelper.CalcValue(order, "COL", "EACH", date, false, allowZeroValue, dc);
                        }
                        if (cost != null && cost.Value.HasValue && (cost.Value != order.CollectionPrice) && (replaceWithZero || (cost.Value>0)))
                        {
                            sb.Append(string.Format(", COL old {0}, COL new {1}", order.CollectionPrice, cost.Value));
                            order.CollectionPrice = cost.Value;
                            order.ColPriceId = cost.PriceId;
                        }
                        
                        cost = null;
                        
                        // The setting chooses whether WL falls back to EACH or has no fallback
                        // unit; WL has no chargeable check.
                        if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsuseeachforwlprices", dc), false))
                            cost = SkipPriceHelper.CalcValue(order, "WL", "EACH", date, false, allowZeroValue, dc);
                        else
                            cost = SkipPriceHelper.CalcValue(order, "WL", "", date, false, allowZeroValue, dc);

                        if (cost != null && cost.Value.HasValue && (cost.Value != order.WaitandLoadPrice) && (replaceWithZero || (cost.Value>0)))
                        {
                            sb.Append(string.Format(", WL old {0}, WL new {1}", order.WaitandLoadPrice, cost.Value));
                            order.WaitandLoadPrice = cost.Value;
                            order.WLPriceId = cost.PriceId;
                        }
                        cost = null;
                        // REP has no chargeable check and no fallback unit, so it is looked up on
                        // every call that gets this far.
                        cost = SkipPriceHelper.CalcValue(order, "REP", "", date, false, allowZeroValue, dc);
                        if (cost != null && cost.Value.HasValue && (cost.Value != order.RepositionPrice) && (replaceWithZero || (cost.Value>0)))
                        {
                            sb.Append(string.Format(", REP old {0}, REP new {1}", order.RepositionPrice, cost.Value));
                            order.RepositionPrice = cost.Value;
                            order.RepPriceId = cost.PriceId;
                        }

                        // Tonnage is recalculated for account orders, and for cash orders only
                        // when this configuration flag is set.
                        bool allowTonnageForCashCustomers = AppConfig.Value.Skip.CashTicketsAllowTonnageCharge;

                        if (allowTonnageForCashCustomers || (!order.CashSale))
                        {

                            // Tonnage Price
                            var tCost = CalculateTonnageCost(order.ProductId, order.WasteTypeId, null, order.ZoneId, order.OutletId, order.AddressId, order.AccountId, false, false, order.CashSale, date, allowZeroValueSkipTonnage, dc);
                            // Null means no tonnage price at any level, with or without the waste
                            // type; the tonnage fields are then left untouched.
                            if (tCost != null)
                            {

                                // Same change-and-replace rule as the unit prices, with the
                                // tonnage price id stored alongside.
                                if (tCost.Value.HasValue && (order.TonnageChargeValue != tCost.Value) && (replaceWithZero || (tCost.Value>0)))
                                {
                                    sb.Append(string.Format(", Tonnage old {0}, new {1}", order.TonnageChargeValue, tCost.Value));
                                    order.TonnageChargeValue = tCost.Value;
                                    order.TonPriceId = tCost.PriceId;
                                }
                                // over tonnes -> OverTonnes
                                decimal? ovr = (string.IsNullOrEmpty(tCost.OverTonnes) ? 0M : Convert.ToDecimal(tCost.OverTonnes));
                                // An empty OverTonnes parses as 0, which only overwrites the order
                                // when replaceWithZero is set; e.g. "1.5" against a stored 1
                                // becomes 1.5.
                                if (ovr.HasValue && (order.TonnageOverTNS != ovr) && (replaceWithZero || (ovr>0)))
                                {
                                    sb.Append(string.Format(", Tonnage Tonne old {0}, new {1}", order.TonnageOverTNS, ovr));
                                    order.TonnageOverTNS = ovr;
                                }
                                // TonnageCharge is switched on once both values are present but is
                                // never switched off here.
                                if (order.TonnageChargeValue.HasValue && order.TonnageOverTNS.HasValue)
                                {
                                    order.TonnageCharge = true;
                                }

                                // Set on every successful tonnage lookup, but it adds nothing to
                                // the change text, so this assignment alone does not lead to a
                                // save.
                                order.TonnageBuySell = tCost.BuyOrSell.ToDefaultedChar('S');
                            }
                        }
                        
                        string changes = sb.ToString();
                        // Nothing is submitted when no fragment was written.
                        if (!string.IsNullOrEmpty(changes))
                        {
                            order.LastModified = DateTime.Now;
                            order.LastModifiedBy = user;
                            // Saved before logging, so a failed save skips the log entry and
                            // returns false through the catch.
                            dc.SubmitChanges();
                            // The log text is the order number followed by every old/new fragment.
                            LoggedDataHelper.Log(LogAction.PriceChanged, "PI: Skip Order, OrderNo: " + order.OrderNo + sb.ToString(), order.AccountId, order.AddressId, order.Id.ToString(), LogType.SkipQueue, dc);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Turns the prices stored on one order into price records. For each of COL, EXC, DEL, REP
        /// and WL with a positive value it either reuses the id returned by GetPrice or creates a
        /// record, and stores the id back on the order. Cash orders supply a cash price and account
        /// orders an account price, the other side being null. Tonnage goes through the tonnage
        /// variants in the same way, and all changes are submitted once at the end; a missing order
        /// does nothing.
        /// </summary>
        public static void GeneratePricesFromOrder(long orderId, string _datePrice, string user, ZalroniaDataContext dc)
        {
            SkipOrder order = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();
            if (order != null)
            {
                DateTime? dateDue = null;
                // An empty date argument means the order's own date becomes the start date;
                // otherwise the text is parsed with Convert.ToDateTime.
                if (string.IsNullOrEmpty(_datePrice))
                {
                    dateDue = order.Date;
                }
                else
                {
                    dateDue = Convert.ToDateTime(_datePrice);
                }

                decimal? priceCash = null;
                decimal? priceAccount = null;
                int? addressPriceId;

                // Exactly one of the pair is set, according to CashSale.
                priceCash = !order.CashSale ? null : order.CollectionPrice;
                priceAccount = !order.CashSale ? order.CollectionPrice : null;
                // A null value compares as false, so a null or non-positive price creates nothing
                // and leaves ColPriceId as it was.
                if (priceCash > 0 || priceAccount > 0) // as long as one of the prices is good we create a new value
                {
                    // Passes the order's account, address, date, prices, price group, product,
                    // waste type and zone with the COL unit; the remaining positional arguments
                    // are null or false.
                    addressPriceId = PriceHelper.GetPrice(order.AccountId, order.AddressId, dateDue, null, null, null, null, null, null, false, null, null, null, priceCash, priceAccount, order.Account == null ? null : order.Account.PriceGroupId, order.ProductId, null, null, false, null, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("COL", dc), order.WasteTypeId, order.ZoneId, dc);
                    // A positive id is reused as is; otherwise CreateUpdatePrice receives the
                    // non-positive id together with the order's values, and the id it returns is
                    // stored.
                    order.ColPriceId = addressPriceId > 0 ? addressPriceId : PriceHelper.CreateUpdatePrice(addressPriceId, dateDue.Value, priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("COL", dc), order.WasteTypeId, order.AddressId, order.AccountId, null, order.ZoneId, order.Account == null ? null : order.Account.PriceGroupId, null, user, dc);
                }

                // Same pattern for EXC, writing ExcPriceId.
                priceCash = !order.CashSale ? null : order.ExchangePrice;
                priceAccount = !order.CashSale ? order.ExchangePrice : null;
                if (priceCash > 0 || priceAccount > 0)
                {
                    addressPriceId = PriceHelper.GetPrice(order.AccountId, order.AddressId, dateDue, null, null, null, null, null, null, false, null, null, null, priceCash, priceAccount, order.Account == null ? null : order.Account.PriceGroupId, order.ProductId, null, null, false, null, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("EXC", dc), order.WasteTypeId, order.ZoneId, dc);
                    order.ExcPriceId = addressPriceId > 0 ? addressPriceId : PriceHelper.CreateUpdatePrice(addressPriceId, dateDue.Value, priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("EXC", dc), order.WasteTypeId, order.AddressId, order.AccountId, null, order.ZoneId, order.Account == null ? null : order.Account.PriceGroupId, null, user, dc);
                }

                // Same pattern for DEL, writing DelPriceId.
                priceCash = !order.CashSale ? null : order.DeliveryPrice;
                priceAccount = !order.CashSale ? order.DeliveryPrice : null;
                if (priceCash > 0 || priceAccount > 0)
                {
                    addressPriceId = PriceHelper.GetPrice(order.AccountId, order.AddressId, dateDue, null, null, null, null, null, null, false, null, null, null, priceCash, priceAccount, order.Account == null ? null : order.Account.PriceGroupId, order.ProductId, null, null, false, null, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("DEL", dc), order.WasteTypeId, order.ZoneId, dc);
                    order.DelPriceId = addressPriceId > 0 ? addressPriceId : PriceHelper.CreateUpdatePrice(addressPriceId, dateDue.Value, priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("DEL", dc), order.WasteTypeId, order.AddressId, order.AccountId, null, order.ZoneId, order.Account == null ? null : order.Account.PriceGroupId, null, user, dc);
                }

                // Same pattern for REP, writing RepPriceId.
                priceCash = !order.CashSale ? null : order.RepositionPrice;
                priceAccount = !order.CashSale ? order.RepositionPrice : null;
                if (priceCash > 0 || priceAccount > 0)// as long as one of the prices is good we create a new value
                {
                    addressPriceId = PriceHelper.GetPrice(order.AccountId, order.AddressId, dateDue, null, null, null, null, null, null, false, null, null, null, priceCash, priceAccount, order.Account == null ? null : order.Account.PriceGroupId, order.ProductId, null, null, false, null, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("REP", dc), order.WasteTypeId, order.ZoneId, dc);
                    order.RepPriceId = addressPriceId > 0 ? addressPriceId : PriceHelper.CreateUpdatePrice(addressPriceId, dateDue.Value, priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("REP", dc), order.WasteTypeId, order.AddressId, order.AccountId, null, order.ZoneId, order.Account == null ? null : order.Account.PriceGroupId, null, user, dc);
                }

                // Same pattern for WL, writing WLPriceId.
                priceCash = !order.CashSale ? null : order.WaitandLoadPrice;
                priceAccount = !order.CashSale ? order.WaitandLoadPrice : null;
                if (priceCash > 0 || priceAccount > 0) // as long as one of the prices is good we create a new value
                {
                    addressPriceId = PriceHelper.GetPrice(order.AccountId, order.AddressId, dateDue, null, null, null, null, null, null, false, null, null, null, priceCash, priceAccount, order.Account == null ? null : order.Account.PriceGroupId, order.ProductId, null, null, false, null, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("WL", dc), order.WasteTypeId, order.ZoneId, dc);
                    order.WLPriceId = addressPriceId > 0 ? addressPriceId : PriceHelper.CreateUpdatePrice(addressPriceId, dateDue.Value, priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("WL", dc), order.WasteTypeId, order.AddressId, order.AccountId, null, order.ZoneId, order.Account == null ? null : order.Account.PriceGroupId, null, user, dc);
                }

                // tonnage price
                if (order.TonnageCharge && ((order.TonnageChargeValue ?? 0) > 0))
                {
                    // first check if a generic one already exists
                    addressPriceId = PriceHelper.GetTonnagePrice(order.AccountId, order.AddressId, order.ProductId, order.WasteTypeId, null, order.Account == null ? null : order.Account.PriceGroupId, order.TonnageChargeValue, order.TonnageOverTNS, dateDue, user, dc);
                    // Zero from GetTonnagePrice leads to creating a tonnage record, with buy/sell
                    // 'S' when the order has none set. A positive id is reused, and null or a
                    // negative value leaves TonPriceId unchanged.
                    if (addressPriceId == 0)
                    {
                        // generic price doesn't exist, create it
                        var priceValue = PriceHelper.CreateUpdateTonnagePrice(addressPriceId, order.AccountId, order.AddressId, order.ProductId, order.WasteTypeId, null, order.Account == null ? null : order.Account.PriceGroupId, order.TonnageChargeValue, order.TonnageOverTNS, dateDue, null, null, order.TonnageBuySell.HasValue ? order.TonnageBuySell.Value : 'S', order.TonnageCustOrderNo, user, dc);
                        // TonPriceId is left unchanged when creation returns null.
                        if (priceValue != null)
                        {
                            order.TonPriceId = priceValue.Id;
                        }
                    }
                    else if (addressPriceId > 0)
                    {
                        // just use the already created one 
                        order.TonPriceId = addressPriceId;
                    }
                }

                // A single submit for every id assigned above.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Maps one order onto CalculateSkipCost for the unit code given. The supplier id is passed
        /// only for supplier prices, and the temporary-account and debug flags are fixed to false.
        /// fallBackUnit is passed as the fallback code, and an empty string turns off the fallback
        /// steps in CalcCost.
        /// </summary>
        public static PriceHelper.PriceResultSmall CalcValue(SkipOrder order, string unit, string fallBackUnit, DateTime? dateDue, bool isSupplierPrice, bool allowZeroValue, ZalroniaDataContext dc)
        {
            string fallBackUnitOfSale = fallBackUnit;
            var productID = order.ProductId;
            var wasteID = order.WasteTypeId;
            // Customer prices pass a null supplier id.
            var supplierID = isSupplierPrice ? order.SupplierId : null;
            var zoneID = order.ZoneId;
            var outletID = order.OutletId;
            // The unit code is resolved to an id here; the fallback code is resolved inside
            // CalcCost each time it is tried.
            var unitOfSaleID = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unit, dc);
            var addressID = order.AddressId;
            var accountID = order.AccountId;
            var tempAccSelected = false;
            var cashJob = order.CashSale;
            return SkipPriceHelper.CalculateSkipCost(fallBackUnitOfSale, productID, wasteID, supplierID, zoneID, outletID, unitOfSaleID, addressID, accountID, tempAccSelected, false, cashJob, dateDue,allowZeroValue, dc);
        }

        /// <summary>
        /// Batch pass over undeleted orders dated within the last nine months whose WL or REP price
        /// is 0. It copies the delivery price into those fields, then creates WL and REP price
        /// records from positive results. Each order is submitted separately before its price
        /// records are created. Records are created with no existing id, a fixed start date, the
        /// order's outlet and the user text "PRICE update".
        /// </summary>
        public static void GenerateMissingWLPrices(ZalroniaDataContext dc)
        {
            // The date filter is relative to today; the 0 test selects orders where either price
            // is 0, not only where both are.
            IQueryable<SkipOrder> orders = from a in dc.SkipOrders where a.Deleted == false && (a.WaitandLoadPrice==0 || a.RepositionPrice==0) && a.Date > DateTime.Today.AddMonths(-9) select a;
            foreach (var order in orders)
            {
                // Any non-negative value different from the delivery price is overwritten, not
                // only 0; e.g. WL 0, REP 150 and DeliveryPrice 120 make both 120.
                if (order.WaitandLoadPrice.HasValue && order.WaitandLoadPrice >= 0 && (order.WaitandLoadPrice != order.DeliveryPrice))
                {
                    order.WaitandLoadPrice = order.DeliveryPrice;
                }
                if (order.RepositionPrice.HasValue && order.RepositionPrice >= 0 && (order.RepositionPrice != order.DeliveryPrice))
                {
                    order.RepositionPrice = order.DeliveryPrice;
                }
                // Submitted for each order, before the price records below are created.
                dc.SubmitChanges();

                decimal? priceCash = null;
                decimal? priceAccount = null;

                // Only a positive value creates a WL record; a delivery price of 0 or null copied
                // above creates none.
                if (order.WaitandLoadPrice.HasValue && order.WaitandLoadPrice > 0)
                {
                    if (order.CashSale)
                    {
                        priceCash = order.WaitandLoadPrice;
                    }
                    else
                    {
                        priceAccount = order.WaitandLoadPrice;
                    }
                    int? priceGroupId = null;
                    if (order.Account != null)
                    {
                        priceGroupId = order.Account.PriceGroupId;
                    }
                    // Passes null as the existing price id and includes the order's outlet, which
                    // GeneratePricesFromOrder passes as null.
                    PriceHelper.CreateUpdatePrice(null, System.Convert.ToDateTime("2014-04-01 00:00:00"), priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("WL", dc), order.WasteTypeId, order.AddressId, order.AccountId, order.OutletId, order.ZoneId, priceGroupId, null, "PRICE update", dc);
                }

                if (order.RepositionPrice.HasValue && order.RepositionPrice > 0)
                {
                    // Cleared because the WL branch may have set one of them.
                    priceCash = null;
                    priceAccount = null;
                    if (order.CashSale)
                    {
                        priceCash = order.RepositionPrice;
                    }
                    else
                    {
                        priceAccount = order.RepositionPrice;
                    }
                    int? priceGroupId = null;
                    if (order.Account != null)
                    {
                        priceGroupId = order.Account.PriceGroupId;
                    }
                    // Same call for REP with its own unit code.
                    PriceHelper.CreateUpdatePrice(null, System.Convert.ToDateTime("2014-04-01 00:00:00"), priceCash, priceAccount, order.ProductId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("REP", dc), order.WasteTypeId, order.AddressId, order.AccountId, order.OutletId, order.ZoneId, priceGroupId, null, "PRICE update", dc);
                }
            }
        }

        /// <summary>
        /// Builds one display row comparing an order's stored DEL, EXC, COL, WL and REP prices with
        /// what the price tables give for today, plus the level each came from. Returns null when
        /// the order does not exist, otherwise a 26-element array: ten order columns, then a
        /// stored/looked-up/level triple for each unit, then the differ flag. Nothing is written to
        /// the database.
        /// </summary>
        public static object[] CompareOrderWithPriceFile(long orderId, string user, ZalroniaDataContext dc)
        {
            object[] ret = null;
            SkipOrder order = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();
            if (order != null)
            {
                bool pricesDiffer = false;
                decimal? deliPrice = null;
                decimal? excPrice = null;
                decimal? colPrice = null;
                decimal? wlPrice = null;
                decimal? repPrice = null;
                string deliPriceLevel = "";
                string excPriceLevel = "";
                string colPriceLevel = "";
                string wlPriceLevel = "";
                string repPriceLevel = "";

                PriceHelper.PriceResultSmall priceResult = null;

                // Only the general zero-price setting is read, since tonnage is not compared here.
                bool allowZeroValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceallowzeroprices", dc), false);
                // A unit that is not chargeable for this order keeps a null price and an empty
                // level, and it does not affect pricesDiffer.
                if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("DEL", order.CashSale, dc))
                {
                    // Calls CalculateSkipCost directly with today's date rather than the order
                    // date, no supplier, and EACH as fallback unit.
                    priceResult = CalculateSkipCost("EACH", order.ProductId, order.WasteTypeId, null, order.ZoneId, order.OutletId,
                        UnitOfSaleHelper.GetUnitOfSaleIdFromCode("DEL", dc), order.AddressId, order.AccountId,
                        false, false, order.CashSale, DateTime.Today, allowZeroValue, dc);
                    // CalculateSkipCost returns an object on every path, so a lookup that found
                    // nothing still gets here with Value null, which counts as different from any
                    // non-null stored price.
                    if (priceResult != null)
                    {
                        deliPrice = priceResult.Value;
                        deliPriceLevel = priceResult.PriceLevel;
                        pricesDiffer = priceResult.Value != order.DeliveryPrice;
                    }
                }

                if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("EXC", order.CashSale, dc))
                {
                    priceResult = CalculateSkipCost("EACH", order.ProductId, order.WasteTypeId, null, order.ZoneId, order.OutletId,
                        UnitOfSaleHelper.GetUnitOfSaleIdFromCode("EXC", dc), order.AddressId, order.AccountId,
                        false, false, order.CashSale, DateTime.Today, allowZeroValue, dc);
                    if (priceResult != null)
                    {
                        excPrice = priceResult.Value;
                        excPriceLevel = priceResult.PriceLevel;

                        // Once one unit differs the flag stays true; later units only set it while
                        // it is still false.
                        if (!pricesDiffer)
                        {
                            pricesDiffer = priceResult.Value != order.ExchangePrice;
                        }
                    }
                }

                if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("COL", order.CashSale, dc))
                {
                    priceResult = CalculateSkipCost("EACH", order.ProductId, order.WasteTypeId, null, order.ZoneId, order.OutletId,
                        UnitOfSaleHelper.GetUnitOfSaleIdFromCode("COL", dc), order.AddressId, order.AccountId,
                        false, false, order.CashSale, DateTime.Today, allowZeroValue, dc);
                    if (priceResult != null)
                    {
                        colPrice = priceResult.Value;
                        colPriceLevel = priceResult.PriceLevel;

                        if (!pricesDiffer)
                        {
                            pricesDiffer = priceResult.Value != order.CollectionPrice;
                        }
                    }
                }

                if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("WL", order.CashSale, dc))
                {
                    // WL and REP are compared without a fallback unit, unlike DEL, EXC and COL.
                    priceResult = CalculateSkipCost("", order.ProductId, order.WasteTypeId, null, order.ZoneId, order.OutletId,
                        UnitOfSaleHelper.GetUnitOfSaleIdFromCode("WL", dc), order.AddressId, order.AccountId,
                        false, false, order.CashSale, DateTime.Today, allowZeroValue, dc);
                    if (priceResult != null)
                    {
                        wlPrice = priceResult.Value;
                        wlPriceLevel = priceResult.PriceLevel;

                        if (!pricesDiffer)
                        {
                            pricesDiffer = priceResult.Value != order.WaitandLoadPrice;
                        }
                    }
                }

                if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("REP", order.CashSale, dc))
                {
                    priceResult = CalculateSkipCost("", order.ProductId, order.WasteTypeId, null, order.ZoneId, order.OutletId,
                        UnitOfSaleHelper.GetUnitOfSaleIdFromCode("REP", dc), order.AddressId, order.AccountId,
                        false, false, order.CashSale, DateTime.Today, allowZeroValue, dc);
                    if (priceResult != null)
                    {
                        repPrice = priceResult.Value;
                        repPriceLevel = priceResult.PriceLevel;

                        if (!pricesDiffer)
                        {
                            pricesDiffer = priceResult.Value != order.RepositionPrice;
                        }
                    }
                }


                // Positions 0 to 9 hold order details, with both Product and Product1 codes and
                // empty strings for missing related records. Positions 10 to 24 hold the
                // stored/looked-up/level triples for DEL, EXC, COL, WL and REP in that order, and
                // position 25 holds pricesDiffer.
                ret = new object[]
                {
                    order.Id,
                    order.OrderNo,
                    order.Date,
                    order.Account == null ? "":order.Account.AccountNo,
                    order.Product == null ? "":order.Product.Code,
                    order.Product1 == null ? "":order.Product1.Code,
                    order.Zone == null ? "":order.Zone.Code,
                    order.DeliveryAddressNo,
                    order.DeliveryAddressName,
                    order.DeliveryAddressLine1,

                    order.DeliveryPrice,
                    deliPrice,
                    deliPriceLevel,

                    order.ExchangePrice,
                    excPrice,
                    excPriceLevel,

                    order.CollectionPrice,
                    colPrice,
                    colPriceLevel,

                    order.WaitandLoadPrice,
                    wlPrice,
                    wlPriceLevel,

                    order.RepositionPrice,
                    repPrice,
                    repPriceLevel,

                    pricesDiffer
                };
            }

            // Null when no order matched orderId.
            return ret;
        }
    }
}
