/*
 * Records stock movements against stock items, each keyed by product, unit, location and optional
 * bay, and writes one StockLog per movement so that each item's quantity (Value) and money
 * (FinancialValue) follow its logs. AddStockItems is the main entry point. For each entry it finds
 * or creates the stock item, turns a "total" entry into a change from the prior log, flips the
 * sign at outbound outlets, splits the product into stock-controlled components, may pass a
 * shortfall to a fall-through product by calling itself, and then writes the log through
 * AddStockLog. Adding, deleting and recalculating a log all rebuild the chain of later logs
 * through AdjustAnyFutureStockLogs, which carries the running figures in PreviousLevel and
 * FinancialValueTotal. UpdateTotalStockValue then copies the latest log's figures back onto the
 * item. All work goes through one ZalroniaDataContext, and SubmitChanges is called after each step
 * so that later queries see the earlier writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Net.Mail;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Models.Modules.StockControl;
using FenbeNia.Modules.StockControl;

namespace FenbeNia
{
    /// <summary>
    /// Holds only static members and no state; every method except IsProductInbound takes the data
    /// context as its last argument and relies on its change tracking between calls.
    /// </summary>
    public class StockControlHelper
    {
        /// <summary>
        /// One movement requested of AddStockItems. Value and FinancialValue are a change when
        /// Addition is true, or the new absolute level and money when Addition is false; BayId
        /// picks the bay-specific stock item, and null matches only items with no bay.
        /// </summary>
        public class StockEntry
        {
            /// <summary>
            /// When set, this time is used for this entry and for every later entry in the same
            /// AddStockItems call, because savedTime is not reset between entries.
            /// </summary>
            public DateTime? DateTime { get; set; }
            public int ProductId { get; set; }
            public int UnitId { get; set; }
            public decimal Value { get; set; }
            public decimal? FinancialValue { get; set; }
            public string Notes { get; set; }
            public int? BayId { get; set; }
            public string SourceTicketNo { get; set; }
            public int? SourceSupplierId { get; set; }
            public int? SourceHaulierId { get; set; }
            public int? SourceOutletId { get; set; }
            public int? SourceBayId { get; set; }

            /// <summary>
            /// Defaults to true, so an entry is treated as a change unless the caller clears it.
            /// </summary>
            private bool _addition = true;
            public bool Addition 
            {
                get
                {
                    return _addition;
                }
                set
                {
                    _addition = value;
                }

            }
            /// <summary>
            /// Each entity adds its own extra log after the main one, and the list is also handed
            /// to StockEntityHelper.UpdateStockEntities.
            /// </summary>
            public List<EntityVM> StockEntities { get; set; }
        }

        //returns all added ids
        public static List<long> AddStockItems(int outletId, string ticketNo, List<StockEntry> stockEntries,
            StockEnteredAt enteredAt, long? weighbridgeJobId, List<int> fallThroughProcessedIds, string user, ZalroniaDataContext dc)
        {
            // The same list instance is passed down the recursive fall-through calls, so product
            // ids recorded deeper in the recursion are seen by this loop and no product is
            // decomposed or used as a fall-through twice in one call tree.
            if (fallThroughProcessedIds == null) fallThroughProcessedIds = new List<int>();

            // Defaults to the call time; it stamps new stock items and every log written for the
            // entries.
            DateTime savedTime = DateTime.Now;

            // The outlet supplies the location that stock items are keyed on and, through its
            // activity code, the direction of each movement.
            Outlet outlet = OutletHelper.GetOutletFromId(outletId, dc);

            // Holds the main log id of each entry plus one id per entity log; component logs and
            // logs written by the recursive fall-through call are not included.
            List<long> allAddedStockLogIds = new List<long>();
            // Collects the touched item ids for the single batch send after the loop; an item hit
            // by two entries appears twice.
            List<int> stockItemIds = new List<int>();

            foreach (StockEntry item in stockEntries)
            {
                StockAdditionType additionType = StockAdditionType.Addition;
                if (!item.Addition) additionType = StockAdditionType.Total;
                if (item.DateTime != null) savedTime = item.DateTime.Value;

                // Matches product, unit and location, and the bay exactly: a null BayId matches
                // only items with no bay, and deleted items are skipped.
                StockItem stockItem = dc.StockItems.Where(a => a.ProductId == item.ProductId && a.UnitId == item.UnitId && a.LocationId == outlet.LocationId && (item.BayId != null ? a.BayId == item.BayId : a.BayId == null) && a.Deleted == false).FirstOrDefault();

                //no stock item, so create it
                if (stockItem == null)
                {
                    // A new item starts at quantity 0 with no money set, and is submitted at once
                    // so that its database Id exists for the entity update and the logs below.
                    stockItem = new StockItem
                    {
                        Created = savedTime,
                        CreatedBy = user,
                        ProductId = item.ProductId,
                        LocationId = outlet.LocationId,
                        UnitId = item.UnitId,
                        BayId = item.BayId,
                        Value = 0
                    };
                    dc.StockItems.InsertOnSubmit(stockItem);
                    dc.SubmitChanges();
                }

                // Entities are updated against the item before any quantity arithmetic, using the
                // entry's own unsigned figures.
                StockEntityHelper.UpdateStockEntities(item, stockItem.Id, savedTime, outlet.LocationId, user, dc);
                // The product is marked as processed before the component and fall-through checks,
                // so a component or fall-through product that points back to it is skipped.
                fallThroughProcessedIds.Add(stockItem.ProductId.Value);

                // Working copies that the steps below adjust; a missing money figure counts as 0.
                decimal value = item.Value;
                decimal financialValue = item.FinancialValue ?? 0;

                // Only for the PRIVAFEN client code, and only when money is missing or the
                // movement is an outbound non-deduction: money is priced at the item's average.
                // For example, a total of 500 over 100 units, moving 10 units, gives 50. If either
                // stored figure is null or zero, the given value, or 0, is kept.
                if(ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.PRIVAFEN)
                {
                    if(financialValue == 0 || ((!IsProductInbound(outlet) && additionType != StockAdditionType.Total)))
                    {
                        if (stockItem.FinancialValue != null && stockItem.FinancialValue != 0 && stockItem.Value != null && stockItem.Value != 0)
                        {
                            financialValue = ((stockItem.FinancialValue.Value / stockItem.Value.Value) * item.Value);
                        }
                    }
                }

                // A total entry becomes the difference from the closing level of the latest
                // earlier live log, which is PreviousLevel plus Value. For example, a prior log of
                // 40 plus 10 closes at 50, so a total of 35 gives -15 and a total of 70 gives 20.
                // With no earlier log the given figures are used as they stand. Total entries skip
                // the sign flip and the component split.
                if (additionType == StockAdditionType.Total)
                {
                    StockLog previousEntry = dc.StockLogs.Where(a => a.Deleted == false && a.Created < savedTime && a.StockItemId == stockItem.Id).OrderByDescending(a => a.Created).FirstOrDefault();
                    if (previousEntry != null)
                    {
                        decimal previousValue = ((previousEntry.PreviousLevel ?? 0) + (previousEntry.Value ?? 0));
                        decimal previousValueFinancial = (previousEntry.FinancialValueTotal ?? 0);
                        if (previousValue < item.Value)
                        {
                            value = item.Value - (previousValue);
                        }
                        else
                        {
                            value = (previousValue - item.Value) * -1;
                        }

                        // A null money figure makes this comparison false, so the else branch
                        // gives minus the prior total; a prior total of 200 becomes -200, while a
                        // given 150 against 200 gives -50.
                        if (previousValueFinancial < item.FinancialValue)
                        {
                            financialValue = item.FinancialValue.GetValueOrDefault() - previousValueFinancial;
                        }
                        else
                        {
                            financialValue = (previousValueFinancial - item.FinancialValue.GetValueOrDefault()) * -1;
                        }
                    }
                }
                else
                {
                    // take out the product component
                    if (outlet != null && outlet.ActivityCode != null && outlet.ActivityCode.Code != null)
                    {
                        // Outbound outlets turn the movement negative unless it is a manual
                        // addition, which keeps the caller's sign. Outlets with no activity code
                        // or code skip this block entirely, so no sign flip and no component split
                        // happens.
                        if ((IsProductInbound(outlet) == false && enteredAt != StockEnteredAt.MANUAL_ADDITION))
                        {
                            // out
                            value *= -1;
                            financialValue *= -1;
                        }

                        Product product = ProductHelper.GetProductFromId(item.ProductId, dc);
                        // Only live, stock-controlled components that name a component product not
                        // yet processed in this call tree are split out.
                        if (product != null && product.ProductComponents.Any(a => !a.Deleted && a.IsStockControl && a.ProductComponentId != null && !fallThroughProcessedIds.Contains(a.ProductComponentId.Value)))
                        {
                            foreach (ProductComponent productComponent in product.ProductComponents.Where(a => !a.Deleted && a.IsStockControl && a.ValueOf != null && a.ProductComponentId != null && !fallThroughProcessedIds.Contains(a.ProductComponentId.Value)))
                            {
                                decimal componentValue = (productComponent.ValueOf.Value * value * -1);
                                string unitCode = UnitOfSaleHelper.GetUnitOfSaleCodeFromId(productComponent.StockCalculationUnitId, dc);
                                // "unit" scales the signed quantity by ValueOf, so -10 with
                                // ValueOf 0.2 gives -2. "percent", any other code and a missing
                                // unit take ValueOf as a percentage, so -10 with ValueOf 20 gives
                                // -2. Either way the component moves in the same direction as the
                                // parent.
                                switch (unitCode != null ? unitCode.ToLower() : "")
                                {
                                    case "unit":
                                        componentValue = (value * productComponent.ValueOf.Value);
                                        break;
                                    case "percent":
                                    default:
                                        componentValue = ((value / 100) * productComponent.ValueOf.Value);
                                        break;
                                }

                                // Each component is adjusted and logged at once, before the
                                // parent's own log, using the component product's UnitOfSaleId,
                                // the outlet's location and the entry's bay.
                                AdjustComponentsStockLevels(savedTime, enteredAt, outlet.Id, productComponent.Product1.Id, productComponent.UnitOfSaleId.Value, outlet.LocationId.Value,
                                    item.BayId, componentValue, weighbridgeJobId, user, additionType, dc);
                            }
                        }
                    }
                }

                // The level before this entry is captured here and stored as the main log's
                // PreviousLevel.
                decimal? previousVal = stockItem.Value;

                // With the stockdontallownegativestock setting on (default off), a change that
                // would take the item's money total below zero is set to remove exactly the
                // current total when outbound and not a manual addition, otherwise to equal it.
                // For example, a total of 30 with a change of -50 gives -30.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stockdontallownegativestock", dc), false) && additionType != StockAdditionType.Total && (stockItem.FinancialValue + financialValue) < 0)
                {
                    if (!IsProductInbound(outlet) && enteredAt != StockEnteredAt.MANUAL_ADDITION) financialValue = (stockItem.FinancialValue.Value * -1);
                    else financialValue = stockItem.FinancialValue.Value;
                }

                // Manual additions bypass both the fall-through and the negative quantity clamp.
                if (enteredAt != StockEnteredAt.MANUAL_ADDITION)
                {
                    int? fallThroughProductId = ProductHelper.GetProductStockFallThrough(stockItem.ProductId.Value, dc);
                    // An outbound movement that would leave the item below zero spills onto the
                    // fall-through product if one is set and not yet used. For example, a level of
                    // 4 with an entry of 10 gives an amountToRemove of 6, and the value becomes -4
                    // so this item reaches 0. The remaining 6 is then taken from the fall-through
                    // product. A level of 0 or below leaves this item unchanged.
                    if (fallThroughProductId != null && !fallThroughProcessedIds.Contains(fallThroughProductId.Value) && !IsProductInbound(outlet) && (stockItem.Value + value) < 0)
                    {
                        decimal amountToRemove = item.Value - (stockItem.Value ?? 0);
                        if (stockItem.Value > 0)
                        {
                            value = (stockItem.Value ?? 0) * -1;
                        }
                        else
                        {
                            value = 0;
                        }
                        List<StockEntry> entriesList = new List<StockEntry>();
                        // The amount is made positive, with money 0, because the recursive call
                        // flips the sign itself: it runs at the same outbound outlet and is
                        // entered as SYSTEM, not as a manual addition.
                        entriesList.Add(new StockEntry
                        {
                            ProductId = fallThroughProductId.Value,
                            UnitId = stockItem.UnitId.Value,
                            Value = amountToRemove < 0 ? amountToRemove * -1 : amountToRemove,
                            FinancialValue = 0,
                            BayId = stockItem.BayId
                        });

                        // The recursive call records the fall-through product in the shared list,
                        // which stops cycles. It writes and sends its own logs, and its returned
                        // ids are dropped.
                        AddStockItems(outletId, ticketNo, entriesList, StockEnteredAt.SYSTEM, weighbridgeJobId, fallThroughProcessedIds, user, dc);
                    }
                    else
                    {
                        // When no fall-through is available, or it was already used, and the
                        // setting is on, the quantity is clamped so that the item stops at zero.
                        // With a level of 4 and an entry of 10 the value becomes -4, and the
                        // discarded 6 is written to the logged data.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stockdontallownegativestock", dc), false) && (stockItem.Value + value) < 0 && (fallThroughProductId == null || (fallThroughProductId != null && fallThroughProcessedIds.Contains(fallThroughProductId.Value))))
                        {
                            decimal amountToRemove = item.Value - (stockItem.Value ?? 0);
                            if (stockItem.Value > 0)
                            {
                                value = (stockItem.Value ?? 0) * -1;
                            }
                            else
                            {
                                value = 0;
                            }

                            LoggedDataHelper.Log(LogAction.DELETE, String.Format("{0} stock item log dont allow zero, value wiped out {1}", ticketNo, amountToRemove), null, null, stockItem.Id.ToString(), LogType.STOCK_ITEM_LOG, dc);
                        }
                    }
                }

                // The item is changed in memory first; AddStockLog then resets Value and
                // FinancialValue from the item's latest log through UpdateTotalStockValue, so
                // back-dated logs decide the final stored figures.
                stockItem.Value = stockItem.Value + value;
                stockItem.Modified = DateTime.Now;
                stockItem.ModifiedBy = user;
                dc.SubmitChanges();

                allAddedStockLogIds.Add(AddStockLog(stockItem.Id, savedTime, user, outlet.Id, outlet.LocationId, item.BayId, enteredAt, value, financialValue, item.Notes, ticketNo, item.SourceTicketNo, item.SourceSupplierId, item.SourceOutletId, item.SourceHaulierId, item.SourceBayId, previousVal, additionType, weighbridgeJobId, null, null, dc));

                if (stockItem != null && item.StockEntities != null)
                {
                    foreach (EntityVM entity in item.StockEntities)
                    {
                        // Entity logs use the entity's current bay, value, money, id and status,
                        // with a PreviousLevel of 0, and go through the same chain repair as the
                        // main log.
                        allAddedStockLogIds.Add(AddStockLog(stockItem.Id, savedTime, user, outlet.Id, outlet.LocationId, entity.CurrentBayId, enteredAt, entity.Value, entity.FinancialValue, string.Format("Entity created from ticket {0}", ticketNo), ticketNo,
                            item.SourceTicketNo, item.SourceSupplierId, item.SourceOutletId, item.SourceHaulierId, item.SourceBayId, 0, additionType, weighbridgeJobId, entity.Id, entity.Status != null ? (int?)entity.Status : null, dc));
                    }
                }

                // Received and dispatched movements also rerun RecalculateFromItem on the item's
                // highest-id live log, which rebuilds its running figures from its predecessor and
                // then the later chain.
                if ((enteredAt == StockEnteredAt.RECEIVED || enteredAt == StockEnteredAt.DISPATCHED) && stockItem.StockLogs != null && stockItem.StockLogs.Count > 0)
                {
                    long? lastLogId = stockItem.StockLogs.Where(a => a.Deleted == false).OrderByDescending(a => a.Id).Select(a => a.Id).FirstOrDefault();
                    if (lastLogId != null)
                    {
                        RecalculateFromItem(lastLogId.Value, user, dc);
                    }
                }

                // The low-stock email goes out whenever the product's StockLower is at or above
                // the new level and a recipient setting exists, so a StockLower of 10 and a level
                // of 10 sends it. The same holds for every entry that meets the test.
                if (stockItem.Product != null && stockItem.Product.StockLower != null && (stockItem.Product.StockLower >= stockItem.Value) && !string.IsNullOrEmpty(SettingsHelper.LoadSetting("stocklimitexceededemailto", dc)))
                {
                    EmailStockLower(stockItem.Product, stockItem.Product.StockLower, stockItem.Value, stockItem.Bay, dc);
                }

                stockItemIds.Add(stockItem.Id);
            }//foreach(StockEntry item in stockEntries)

            // One batch send for all touched items, built on the message connection taken from the
            // appservicemessagequeconn setting.
            ExternalBanksmanHelper.SendStockItems(stockItemIds, user, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));

            return allAddedStockLogIds;
        }

        /// <summary>
        /// Uses the same matching as AddStockItems and returns the first live item's Id, or 0 when
        /// none matches.
        /// </summary>
        internal static int GetStockItemByProductUnitLocationBay(int? productId, int? unitId, int? locationId, int? bayId, ZalroniaDataContext dc)
        {
            return dc.StockItems.Where(a => a.ProductId == productId && a.UnitId == unitId && a.LocationId == locationId && (bayId != null ? a.BayId == bayId : a.BayId == null) && a.Deleted == false).Select(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Soft-deletes the log, then rebuilds the running figures of all later logs from the
        /// deleted log's predecessor and refreshes the item.
        /// </summary>
        public static void DeleteLogItem(long id, string user, ZalroniaDataContext dc)
        {
            //delete log item
            StockLog stockLog = dc.StockLogs.Where(a => a.Id == id).FirstOrDefault();
            if (stockLog != null)
            {
                stockLog.Deleted = true;
                stockLog.Modified = DateTime.Now;
                stockLog.ModifiedBy = user;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.DELETE, "Stock item log deleted " + stockLog.Id.ToString(), null, null, id.ToString(), LogType.STOCK_ITEM_LOG, dc);

                decimal previouslevel = 0;
                decimal value = 0;
                decimal financialTotal = 0;

                // The predecessor is the latest live log created strictly before the deleted one;
                // ties on Created go to the higher AdditionType.
                StockLog prevLog = dc.StockLogs.Where(a => a.Deleted == false &&
                a.Id != stockLog.Id &&
                a.StockItemId == stockLog.StockItemId &&
                a.Created < stockLog.Created).OrderByDescending(a => a.Created).ThenByDescending(a => a.AdditionType).FirstOrDefault();
                if (prevLog != null)
                {
                    // The two figures are stored the other way round, but AdjustAnyFutureStockLogs
                    // only uses their sum, the predecessor's closing level. With no predecessor
                    // the later chain restarts from level 0 and money 0.
                    previouslevel = prevLog.Value.Value;
                    value = prevLog.PreviousLevel.Value;
                    financialTotal = prevLog.FinancialValueTotal != null ? prevLog.FinancialValueTotal.Value : 0;
                }
                // Only logs created strictly after the deleted log are rebuilt.
                AdjustAnyFutureStockLogs(stockLog.Id, stockLog.StockItemId.Value, stockLog.Created.Value, previouslevel, value, financialTotal, StockAdditionType.Addition, user, dc);
                UpdateTotalStockValue(stockLog.StockItemId.Value, user, dc);
            }
        }

        /// <summary>
        /// Rebuilds one log's PreviousLevel and FinancialValueTotal from its predecessor, then
        /// rebuilds every later log and refreshes the item.
        /// </summary>
        public static void RecalculateFromItem(long id, string user, ZalroniaDataContext dc)
        {
            // Flips quantity and money to negative for outbound outlets in the client-specific
            // block below.
            int multiplier = -1;
            StockLog stockLogItem = dc.StockLogs.Where(a => a.Id == id).FirstOrDefault();
            if(stockLogItem != null)
            {
                decimal value = 0;
                decimal previousLevel = 0;
                decimal financialTotal = 0;

                // The predecessor is the latest live log created strictly earlier, with ties on
                // Created broken by the higher AdditionType and then the higher Id.
                StockLog prevLog = dc.StockLogs.Where(a => a.Deleted == false && a.StockItemId == stockLogItem.StockItemId &&
                a.Created < stockLogItem.Created).OrderByDescending(a => a.Created).ThenByDescending(a => a.AdditionType).ThenByDescending(a => a.Id).FirstOrDefault();
                if (prevLog != null)
                {
                    value = prevLog.Value.Value;
                    previousLevel = prevLog.PreviousLevel.Value;
                    financialTotal = prevLog.FinancialValueTotal != null ? prevLog.FinancialValueTotal.Value : 0;
                }

                // Only for the PRIVAFEN client code. The quantity is retaken from the weighbridge
                // job item for the same product, and money is priced at the average unit money.
                // For example, a total of 1000 over a level of 200, with a quantity of 20, gives
                // 100; outbound gives -20 and -100. This uses the stored PreviousLevel before it
                // is rebuilt below.
                if(ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.PRIVAFEN)
                {
                    if(stockLogItem.FinancialValue == 0 || (IsProductInbound(stockLogItem.Outlet) == false && stockLogItem.AdditionType != (int)StockAdditionType.Total))
                    {
                        if(financialTotal != 0 && stockLogItem.PreviousLevel != 0)
                        {
                            WeighbridgeJobItem weighbridgeJobItem = stockLogItem.WeighbridgeJob.WeighbridgeJobItems.Where(a => a.ProductId == stockLogItem.StockItem.ProductId && a.Deleted == false).FirstOrDefault();
                            if(weighbridgeJobItem != null)
                            {
                                stockLogItem.Value = weighbridgeJobItem.QtyUnits;
                                stockLogItem.FinancialValue = (financialTotal / stockLogItem.PreviousLevel) * stockLogItem.Value;

                                if(IsProductInbound(stockLogItem.Outlet) == false)
                                {
                                    stockLogItem.Value = stockLogItem.Value * multiplier;
                                    stockLogItem.FinancialValue = stockLogItem.FinancialValue * multiplier;
                                }

                                // This clamp reads the DontAllowNegativeStock flag from AppConfig,
                                // not the stockdontallownegativestock setting. Money is held so
                                // that the running total stops at zero.
                                if(AppConfig.Value.StockControl.DontAllowNegativeStock && stockLogItem.AdditionType != (int)StockAdditionType.Total)
                                {
                                    if((financialTotal + stockLogItem.FinancialValue) < 0)
                                    {
                                        stockLogItem.FinancialValue = financialTotal * -1;
                                    }

                                    if((stockLogItem.PreviousLevel + stockLogItem.Value) < 0)
                                    {
                                        // Quantity is held so the stored level stops at zero; a
                                        // PreviousLevel of 8 with a value of -20 becomes -8.
                                        stockLogItem.Value = stockLogItem.PreviousLevel * multiplier;
                                    }
                                }
                            }
                        }
                    }
                }

                // The predecessor's closing level becomes this log's opening level, and its money
                // total plus this log's money becomes the new total. For example, 40 plus 10 with
                // 200, and money of -30, gives 50 and 170.
                stockLogItem.PreviousLevel = previousLevel + value;
                stockLogItem.FinancialValueTotal = financialTotal + stockLogItem.FinancialValue;
                dc.SubmitChanges();

                // The chain below is seeded from this log's own value and opening level, whose sum
                // is its closing level.
                value = stockLogItem.Value.Value;
                previousLevel = stockLogItem.PreviousLevel.Value;

                AdjustAnyFutureStockLogs(stockLogItem.Id, stockLogItem.StockItemId.Value, stockLogItem.Created.Value, value, previousLevel, stockLogItem.FinancialValueTotal, StockAdditionType.Addition, user, dc);
                UpdateTotalStockValue(stockLogItem.StockItemId.Value, user, dc);
            }
        }

        /// <summary>
        /// Activity codes Q, O, F, C and R, trimmed and case-insensitive, mark outbound outlets.
        /// Any other code, a null outlet or a null activity code counts as inbound.
        /// </summary>
        public static bool IsProductInbound(Outlet outlet)
        {
            if (outlet != null && outlet.ActivityCode != null)
            {
                switch (outlet.ActivityCode.Code.Trim().ToUpper())
                {
                    case "Q":
                    case "O":
                    case "F":
                    case "C":
                    case "R":
                        return false;
                    default:
                        return true;
                }
            }
            else
            {
                return true;
            }
        }

        private static void EmailStockLower(Product product, decimal? stockLower, decimal? currentLevel, Bay bay, ZalroniaDataContext dc)
        {
            // Builds text such as "ABC at bay B1 has reached its stock lower value of 10, current
            // stock level is 8"; the bay part is left out when there is no bay.
            string message = String.Format("{0}{3} has reached its stock lower value of {1}, current stock level is {2}", product.Code, stockLower, currentLevel, bay != null ? " at bay " + bay.Code : "");
            MailHelper.EmailParameters parameters = new MailHelper.EmailParameters
            {
                Type = EmailType.Text,
                ToAddressString = SettingsHelper.LoadSetting("stocklimitexceededemailto", dc),
                MailMessage = new MailMessage
                {
                    Subject = "Stock Limit Reached for " + product.Code,
                    Body = message,
                    Priority = MailPriority.Normal
                }
            };

            MailHelper.SendMail(parameters, "", dc);
        }


        //adjust other stock levels
        //takes passed quantity of the product and decomposes it down to amount of components
        //for instance, if you pass in a milk replacer (MR), which we get the value of as 1, for a components it may
        //get you 0.2 of a different basic product, or a negative number to remove the amount
        private static void AdjustComponentsStockLevels(DateTime savedTime, StockEnteredAt enteredAt, int outletId, int productId, int unitId, int locationId, int? bayId,
            decimal value, long? weighbridgeJobId, string user, StockAdditionType additionType, ZalroniaDataContext dc)
        {
            // Only an existing component stock item is adjusted. Unlike AddStockItems, nothing is
            // created, so a component with no matching item at that location and bay is not
            // recorded. The value passed in is already signed.
            StockItem stockItem = dc.StockItems.Where(a => a.ProductId == productId && a.UnitId == unitId && a.LocationId == locationId && (bayId != null ? a.BayId == bayId : a.BayId == null) && a.Deleted == false).FirstOrDefault();
            if (stockItem != null)
            {
                decimal? prevValue = stockItem.Value;

                stockItem.Value = stockItem.Value + value;
                stockItem.Modified = DateTime.Now;
                stockItem.ModifiedBy = user;
                dc.SubmitChanges();

                // Component logs carry money 0, no notes or ticket, and the parent's addition type
                // and weighbridge job.
                AddStockLog(stockItem.Id, savedTime, user, outletId, locationId, bayId, enteredAt, value, 0, "", "", "",
                    null, null, null, null, prevValue, additionType, weighbridgeJobId, null, null, dc);

                if (stockItem.Product != null && stockItem.Product.StockLower != null && (stockItem.Product.StockLower >= stockItem.Value) && !string.IsNullOrEmpty(SettingsHelper.LoadSetting("stocklimitexceededemailto", dc)))
                {
                    EmailStockLower(stockItem.Product, stockItem.Product.StockLower, stockItem.Value, stockItem.Bay, dc);
                }

                // Each component item is sent on its own right away, separately from the parent's
                // batch.
                ExternalBanksmanHelper.SendStockItem(stockItem.Id, user, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));
            }

            return;
        }

        public static long AddStockLog(int stockItemId, DateTime created, string user, int? outletId, int? locationId, int? bayId, StockEnteredAt enteredAt, decimal? value, decimal? financialValue, string notes, string ticketNo, string sourceTicketNo,
            int? sourceSupplierId, int? sourceOutletId, int? sourceHaulierId, int? sourceBayId, decimal? previousStockValue, StockAdditionType additionType, long? weighbridgeJobId, 
            int? stockEntityId, int? status, ZalroniaDataContext dc)
        {
            // Forwards to the full overload with no process-movement details.
            return AddStockLog(stockItemId, created, user, outletId, locationId, bayId, enteredAt, value, financialValue, notes, ticketNo, sourceTicketNo,
            sourceSupplierId, sourceOutletId, sourceHaulierId, sourceBayId, previousStockValue, additionType, weighbridgeJobId, stockEntityId, status, null, null, null, null, null, null, null, dc);
        }

        public static long AddStockLog(int stockItemId, DateTime created, string user, int? outletId, int? locationId, int? bayId, StockEnteredAt enteredAt, decimal? value, decimal? financialValue, string notes, string ticketNo, string sourceTicketNo,
            int? sourceSupplierId, int? sourceOutletId, int? sourceHaulierId, int? sourceBayId, decimal? previousStockValue, StockAdditionType additionType, long? weighbridgeJobId, 
            int? stockEntityId, int? status, int? previousProductId, int? previousEntityId, int? nextProductId, int? nextEntityId, string processCode, int? previousLocationId, StockProcessMovementType? processMovementType, ZalroniaDataContext dc)
        {
            // FinancialValueTotal starts as this log's own money and PreviousLevel as the caller's
            // figure; both are corrected below when needed.
            StockLog stockLog = new StockLog
            {
                Created = created,
                CreatedBy = user,
                OutletId = outletId,
                LocationId = locationId,
                BayId = bayId,
                StockItemId = stockItemId,
                EnteredAt = enteredAt.ToString(),
                Value = value,
                FinancialValue = financialValue,
                FinancialValueTotal = financialValue,
                Notes = notes,
                TicketNo = ticketNo,
                SourceTicketNo = sourceTicketNo,
                SourceSupplierId = sourceSupplierId,
                SourceOutletId = sourceOutletId,
                SourceHaulierId = sourceHaulierId,
                SourceBayId = sourceBayId,
                PreviousLevel = previousStockValue,
                AdditionType = (int)additionType,
                WeighbridgeJobId = weighbridgeJobId,
                StockEntityId = stockEntityId,
                Status = status,
                PreviousProductId = previousProductId,
                NextProductId = nextProductId,
                PreviousEntityId = previousEntityId,
                NextEntityId = nextEntityId,
                ProcessCode = processCode,
                PreviousLocationId = previousLocationId,
                ProcessMovementType = processMovementType != null ? (int?)processMovementType : null
            };

            dc.StockLogs.InsertOnSubmit(stockLog);
            // The insert is submitted first so the new Id exists for the Id comparisons in the
            // queries that follow.
            dc.SubmitChanges();

            // The predecessor is the latest live log at or before this time with a lower Id. An
            // addition adds to its money total, so 200 with -30 gives 170, while a total log keeps
            // its own money as the new total.
            StockLog previousStockLog = dc.StockLogs.Where(a => a.Deleted == false && a.Created <= stockLog.Created && a.Id < stockLog.Id && a.StockItemId == stockLog.StockItemId).OrderByDescending(a => a.Created).ThenByDescending(a => a.Id).FirstOrDefault();
            if(previousStockLog != null)
            {
                if (additionType == StockAdditionType.Addition) stockLog.FinancialValueTotal = (previousStockLog.FinancialValueTotal ?? 0) + (stockLog.FinancialValue ?? 0);
                else stockLog.FinancialValueTotal = financialValue;

                dc.SubmitChanges();
            }

            // Any live log created later means this log is back-dated. Only then is PreviousLevel
            // recomputed and the later chain rebuilt; otherwise the caller's previous level stays.
            StockLog laterStockItem = dc.StockLogs.Where(a => a.Deleted == false && a.Created > stockLog.Created && a.Id != stockLog.Id && a.StockItemId == stockLog.StockItemId).FirstOrDefault();
            if (laterStockItem != null)
            {
                decimal previousLevel = 0;
                decimal financialTotal = 0;
                // A total log looks for a predecessor strictly earlier, while an addition also
                // counts logs at the same time; ties go to the higher AdditionType.
                StockLog prevLog = dc.StockLogs.Where(a => a.Deleted == false && a.Id != stockLog.Id && a.StockItemId == stockLog.StockItemId &&
                (additionType == StockAdditionType.Total ? a.Created < stockLog.Created : a.Created <= stockLog.Created)).OrderByDescending(a => a.Created).ThenByDescending(a => a.AdditionType).FirstOrDefault();
                if (prevLog != null)
                {
                    previousLevel = ((prevLog.PreviousLevel.HasValue ? prevLog.PreviousLevel.Value : 0) + (prevLog.Value.HasValue ? prevLog.Value.Value : 0));
                    financialTotal = prevLog.FinancialValueTotal != null ? prevLog.FinancialValueTotal.Value : 0;
                }
                // The change is kept in memory and saved by the next SubmitChanges on the same
                // context.
                stockLog.PreviousLevel = previousLevel;

                if (stockLog.Value.HasValue && stockLog.Created.HasValue)
                {
                    AdjustAnyFutureStockLogs(stockLog.Id, stockItemId, stockLog.Created.Value, stockLog.Value.Value, stockLog.PreviousLevel.Value, financialTotal + (stockLog.FinancialValue ?? 0), additionType, user, dc);
                }
            }

            // The item's figures are refreshed from its latest log on every insert.
            UpdateTotalStockValue(stockItemId, user, dc);

            return stockLog.Id;
        }

        /// <summary>
        /// Copies the latest live log's closing level (PreviousLevel plus Value, or 0 when either
        /// is null) and money total onto a live item. With no logs both become 0, and the item is
        /// then sent out.
        /// </summary>
        private static void UpdateTotalStockValue(int stockItemId, string user, ZalroniaDataContext dc)
        {
            StockItem stockItem = dc.StockItems.Where(a => a.Deleted == false && a.Id == stockItemId).FirstOrDefault();
            if (stockItem != null)
            {
                StockLog lastLog = dc.StockLogs.Where(a => a.StockItemId == stockItemId && a.Deleted == false).OrderByDescending(a => a.Created).ThenByDescending(a => a.Id).FirstOrDefault();
                decimal level;
                decimal financialTotal;
                if (lastLog != null)
                {
                    level = ((lastLog.PreviousLevel + lastLog.Value) ?? 0);
                    financialTotal = (lastLog.FinancialValueTotal ?? 0);
                }
                else
                {
                    level = 0;
                    financialTotal = 0;
                }
                stockItem.Value = level;
                stockItem.FinancialValue = financialTotal;
                stockItem.Modified = DateTime.Now;
                stockItem.ModifiedBy = user;
                dc.SubmitChanges();
                ExternalBanksmanHelper.SendStockItem(stockItem.Id, user, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));
            }
        }

        /// <summary>
        /// Walks the later logs oldest first and opens each at the closing level of the one before.
        /// The first opens at previousLevel plus previousValue, so 50 and -5 give 45, and if that
        /// log's value is 10 the next opens at 55. Money totals run on from the seed: 170 plus 20
        /// gives 190. A null seed or null money makes this and every later total null. Changes are
        /// submitted once, and one logged-data entry is written.
        /// </summary>
        private static void AdjustAnyFutureStockLogs(long insertedStockLogId, int stockItemId, DateTime fromDate, decimal previousValue, decimal previousLevel,
            decimal? previousFinancialTotal, StockAdditionType additionType, string user, ZalroniaDataContext dc)
        {
            // Only logs created strictly after fromDate are rewritten, ordered by time and then
            // Id; logs at the same time are left untouched.
            IOrderedQueryable<StockLog> stockLogsLater = dc.StockLogs.Where(a => a.Deleted == false && a.StockItemId == stockItemId && a.Created > fromDate && (a.Created == fromDate ? (a.AdditionType == 0 ? false : true) : true)).OrderBy(a => a.Created).ThenBy(a => a.Id);
            bool firstItem = true;
            decimal? previousEntryValue = 0;
            decimal? previousEntryLevel = 0;
            foreach (StockLog stockLog in stockLogsLater)
            {
                decimal? valueTemp = stockLog.Value;
                if (firstItem)
                {
                    firstItem = false;
                    stockLog.PreviousLevel = previousLevel + previousValue;
                }
                else
                {
                    stockLog.PreviousLevel = previousEntryLevel + previousEntryValue;
                }

                stockLog.FinancialValueTotal = stockLog.FinancialValue + previousFinancialTotal;
                stockLog.Modified = DateTime.Now;
                stockLog.ModifiedBy = user;
                previousEntryValue = valueTemp;
                previousEntryLevel = stockLog.PreviousLevel;
                previousFinancialTotal = stockLog.FinancialValueTotal;
            }
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.UPDATE, "AdjustAnyFutureStockLogs() called from " + insertedStockLogId.ToString(), null, null, insertedStockLogId.ToString(), LogType.STOCK_ITEM_LOG, dc);

        }

        //remove from one stock item and add to another at the outlet's location
        public static void ConvertStockItem(int stockItemId, int productId, int unitId, int outletId, int? bayId, decimal level, string notes, string user, ZalroniaDataContext dc)
        {
            // Moves the given quantity from one stock item to a product, unit and bay at the
            // outlet's location, writing two adjustment logs at the same time with money 0.
            // Nothing happens when the outlet is unknown, and the source item is found by Id even
            // if deleted.
            Outlet outlet = OutletHelper.GetOutletFromId(outletId, dc);
            if(outlet != null)
            {
                DateTime savedTime = DateTime.Now;

                StockItem stockItem = dc.StockItems.Where(a => a.Id == stockItemId).FirstOrDefault();
                StockItem newStockItem = dc.StockItems.Where(a => a.ProductId == productId && a.UnitId == unitId && a.LocationId == outlet.LocationId && (bayId != null ? a.BayId == bayId : a.BayId == null) && a.Deleted == false).FirstOrDefault();
                if(newStockItem == null)
                {
                    // A missing target is created at quantity 0, submitted so it gets an Id, and
                    // sent out at once.
                    newStockItem = new StockItem
                    {
                        Created = savedTime,
                        CreatedBy = user,
                        ProductId = productId,
                        LocationId = outlet.LocationId,
                        UnitId = unitId,
                        BayId = bayId,
                        Value = 0
                    };
                    dc.StockItems.InsertOnSubmit(newStockItem);
                    dc.SubmitChanges();

                    ExternalBanksmanHelper.SendStockItem(newStockItem.Id, user, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));

                }

                if(stockItem != null && newStockItem != null)
                {
                    decimal? prevVal = stockItem.Value;
                    stockItem.Value -= level;
                    stockItem.Modified = savedTime;
                    stockItem.ModifiedBy = user;
                    decimal value = 0;
                    // The source log records minus the moved quantity and the target log plus it,
                    // both as additions and both with the item's own bay.
                    AddStockLog(stockItem.Id, savedTime, user, outlet.Id, outlet.LocationId, stockItem.BayId, StockEnteredAt.ADJUSTMENT, (level * -1), (value * -1), notes, "", "", null, null, null, null, prevVal, StockAdditionType.Addition, null, null, null, dc);

                    if(newStockItem != null)
                    {
                        decimal? prevVal2 = newStockItem.Value;
                        newStockItem.Value += level;
                        newStockItem.Modified = savedTime;
                        newStockItem.ModifiedBy = user;
                        AddStockLog(newStockItem.Id, savedTime, user, outlet.Id, outlet.LocationId, newStockItem.BayId, StockEnteredAt.ADJUSTMENT, level, value, notes, "", "", null, null, null, null, prevVal2, StockAdditionType.Addition, null, null, null, dc);
                    }
                    
                    dc.SubmitChanges();
                    // Only the source is sent here; AddStockLog has already sent both items
                    // through UpdateTotalStockValue.
                    ExternalBanksmanHelper.SendStockItem(stockItem.Id, user, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));
                }
            }
        }

        /// <summary>
        /// Returns an HTML span: stockRed when the level is at or below StockLower, stockGreen
        /// otherwise, a stockNone dash when there is no item or no level, and an empty string for
        /// an unknown outlet.
        /// </summary>
        public static string CheckStockLevel(int productId, int unitId, int outletId, int? bayId, bool estimated, ZalroniaDataContext dc)
        {
            string result = "";
            Outlet outlet = OutletHelper.GetOutletFromId(outletId, dc);
            if(outlet != null)
            {
                StockItem stockItem = dc.StockItems.Where(a => a.ProductId == productId && a.UnitId == unitId && a.LocationId == outlet.LocationId && (bayId != null ? a.BayId == bayId : a.BayId == null) && a.Deleted == false).FirstOrDefault();
                if(stockItem != null && stockItem.Value != null)
                {
                    decimal? curVal = (decimal)((stockItem.Value == null) ? 0 : stockItem.Value);
                    if (estimated)
                    {
                        // In estimated mode, quantities on live material jobs that are neither
                        // invoiced nor complete are subtracted. They must be for the same product
                        // and unit at the outlet's location, in any bay. For example, a level of
                        // 100 with 30 pending and a StockLower of 80 gives a red 70.
                        decimal? estimatedValue = dc.MaterialJobItems.Where(a => a.Deleted == false && a.MaterialJob != null && a.MaterialJob.Deleted == false && a.MaterialJob.Status != (int)MaterialJobStatus.Invoiced && a.MaterialJob.Status != (int)MaterialJobStatus.Complete
                            && a.ProductId == stockItem.ProductId && a.UnitId == stockItem.UnitId && a.MaterialJob.Outlet != null && a.MaterialJob.Outlet.LocationId == outlet.LocationId).Select(a => a.Qty).Sum();
                        decimal? nCheck = (curVal - estimatedValue);
                        curVal = nCheck;
                    }

                    if (stockItem.Product != null && stockItem.Product.StockLower != null && (decimal)stockItem.Product.StockLower >= curVal)
                    {
                        result = "<span class='stockRed'>" + curVal + "</span>";
                    }
                    else
                    {
                        result = "<span class='stockGreen'>" + curVal + "</span>";
                    }
                }
                else
                {
                    result = "<span class='stockNone'>-</span>";
                }
            }
            return result;
        }


        //can be used to recalculate stock control logs in case something get mixed up..
        public static void RecalculateAllStockFinancialValue(string Username, ZalroniaDataContext dc)
        {
            // Recalculates each live item in turn, and each item is submitted and sent separately.
            IQueryable<StockItem> stockItems = dc.StockItems.Where(a => a.Deleted == false);
            foreach(StockItem stockItem in stockItems)
            {
                RecalculateStockFinancialValue(stockItem.Id, Username, dc);
            }
        }

        /// <summary>
        /// Rebuilds the money totals in Created order, with levels left as they are: a total log
        /// resets the running total to its own money and an addition adds to it. For example, +100,
        /// +50, a total of 120 and then -20 give 100, 150, 120 and 100. The item then takes the
        /// final total.
        /// </summary>
        public static void RecalculateStockFinancialValue(int stockItemId, string Username, ZalroniaDataContext dc)
        {
            StockItem stockItem = dc.StockItems.Where(a => a.Id == stockItemId && a.Deleted == false).FirstOrDefault();
            if(stockItem != null)
            {
                decimal financialTotal = 0;
                IOrderedEnumerable<StockLog> stockLogs = stockItem.StockLogs.Where(a => a.Deleted == false).OrderBy(a => a.Created);
                foreach(StockLog stockLog in stockLogs)
                {
                    if(stockLog.AdditionType == (int)StockAdditionType.Total)
                    {
                        stockLog.FinancialValueTotal = stockLog.FinancialValue;
                    }
                    else
                    {
                        stockLog.FinancialValueTotal = financialTotal + (stockLog.FinancialValue ?? 0);
                    }
                    financialTotal = stockLog.FinancialValueTotal ?? 0;
                }

                stockItem.FinancialValue = financialTotal;
                dc.SubmitChanges();
                ExternalBanksmanHelper.SendStockItem(stockItem.Id, Username, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));
            }
        }

        /// <summary>
        /// Corrects the quantity on the logs of the weighbridge job that matches the transaction's
        /// ticket number, so each log plus its correction reflects changedByAmount.
        /// </summary>
        public static void AdjustStockControlFromTransaction(long transactionItemId, decimal changedByAmount, string user, ZalroniaDataContext dc)
        {
            int multiply = 1;
            int subtract = -1;

            TransactionItem transactionItem = dc.TransactionItems.Where(a => a.Id == transactionItemId).FirstOrDefault();
            if (transactionItem != null)
            {
                WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.TicketNo.ToString() == transactionItem.Transaction.TippTicketNo).FirstOrDefault();

                if(transactionItem.Transaction != null && weighbridgeJob != null)
                {
                    //do for RM1
                    IQueryable<StockLog> stockControlLogs = dc.StockLogs.Where(a => a.Deleted == false && a.WeighbridgeJobId == weighbridgeJob.Id && a.StockItem.ProductId == 1593);
                    foreach (StockLog stockControlLog in stockControlLogs)
                    {
                        decimal? value = null;

                        //if one unit = 20 product units, update amount of product accordingly
                        Product product = ProductHelper.GetProductFromId(stockControlLog.StockItem.ProductId.Value, dc);
                        if (product != null)
                        {
                            ProductComponent productComponent = dc.ProductComponents.Where(a => a.Deleted == false && a.ProductComponentId == stockControlLog.StockItem.ProductId && a.ProductId == transactionItem.ProductId).FirstOrDefault();
                            // A ValueOf other than 1 scales the amount and negates it for out
                            // outlets. For example, 12 at 0.5 gives -6, and against a logged -10
                            // the correction is 4. A ValueOf of 1, or no component, gives 12 minus
                            // -10, which is 22, with no sign change.
                            if (productComponent != null && productComponent.ValueOf != multiply)
                            {
                                value = changedByAmount * productComponent.ValueOf;

                                if (OutletHelper.IsOutletOut(transactionItem.OutletCode, dc))
                                {
                                    value = value * subtract;
                                }

                                value = value - stockControlLog.Value;
                            }
                            else
                            {
                                value = (changedByAmount - stockControlLog.Value);
                            }
                        }

                        // The correction is dated at the original log's time, opens at that log's
                        // closing level, carries money 0 and is marked as a manual correction.
                        // When the product is not found its value is null.
                        AddStockLog(stockControlLog.StockItemId.Value, stockControlLog.Created.Value, user, stockControlLog.OutletId.Value, stockControlLog.LocationId, stockControlLog.BayId, StockEnteredAt.MANUAL_CORRECTION, value, 0, "", stockControlLog.TicketNo, "", null, null, null, null, stockControlLog.PreviousLevel + stockControlLog.Value, StockAdditionType.Addition, transactionItem.Transaction.WeighbridgeTicketId, null,null, dc);
                        // The later chain is then rebuilt from the original log's time with a null
                        // money seed, so the running totals of the later logs come out null.
                        AdjustAnyFutureStockLogs(stockControlLog.Id, stockControlLog.StockItemId.Value, stockControlLog.Created.Value, stockControlLog.Value.GetValueOrDefault(), stockControlLog.PreviousLevel.GetValueOrDefault(), null, StockAdditionType.Addition, user, dc);
                    }
                }
            }
        }

       
        /// <summary>
        /// Builds an unexecuted query over live logs. Type "0" keeps unreconciled logs, "1" keeps
        /// reconciled ones and any other type keeps both. Each non-null filter narrows the result,
        /// both date bounds include their end dates, and the ticket filter matches any part of
        /// SourceTicketNo.
        /// </summary>
        public static IQueryable<StockLog> GetStockLevels(string type, int? productId, int? outletId, int? unitOfSaleId, int? bayId, int? sourceSupplierId,
            int? sourceOutletId, int? sourceHaulierId, string searchTicketNo, DateTime? fromdate, DateTime? toDate, ZalroniaDataContext dc)
        {
            var stockLevels = dc.StockLogs.Where(sl => sl.Deleted == false);

            if (type == "0")
            {
                stockLevels = stockLevels.Where(sl => sl.ReconcilledDateTime == null);
            }
            else if (type == "1")
            {
                stockLevels = stockLevels.Where(sl => sl.ReconcilledDateTime != null);
            }

            if (productId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.StockItem != null && sl.StockItem.ProductId != null && sl.StockItem.ProductId == productId);
            }

            if (outletId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.OutletId != null && sl.OutletId == outletId);
            }

            if (unitOfSaleId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.StockItem != null && sl.StockItem.UnitId != null && sl.StockItem.UnitId == unitOfSaleId);
            }

            if (sourceSupplierId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.SourceSupplierId != null && sl.SourceSupplierId == sourceSupplierId);
            }

            if (sourceOutletId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.SourceOutletId != null && sl.SourceOutletId == sourceOutletId);
            }

            if (sourceHaulierId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.SourceHaulierId != null && sl.SourceHaulierId == sourceHaulierId);
            }

            if (!String.IsNullOrEmpty(searchTicketNo))
            {
                stockLevels = stockLevels.Where(sl => sl.SourceTicketNo.Contains(searchTicketNo));
            }

            if (fromdate != null)
            {
                stockLevels = stockLevels.Where(sl => sl.Created >= fromdate);
            }

            if (toDate != null)
            {
                stockLevels = stockLevels.Where(sl => sl.Created <= toDate);
            }

            if (bayId != null)
            {
                stockLevels = stockLevels.Where(sl => sl.BayId != null && sl.BayId == bayId);
            }

            return stockLevels;
        }
    }
}
