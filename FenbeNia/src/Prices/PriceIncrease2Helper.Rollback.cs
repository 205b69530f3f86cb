/*
 * Undoes one recorded price-update run item and saves the settings of a price update. RollBackItem
 * loads a run item that is not a price-band item. For order-targeted updates it switches on the
 * update's Type. It either writes the recorded old price back onto a skip order, skip order charge
 * or trade contract item, or marks a zone rate, material or RMC order item deleted. Other target
 * types go to RollbackPriceItem, which marks a price row and its price bandings deleted.
 * GetRollBackIds lists a run's item ids in creation order so a caller can roll them back one by
 * one, and SavePriceEntry creates or updates the update definition from string input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.DataBase;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Changes are saved through several SubmitChanges calls, some inside branches and one at
        /// the end. An id that matches no row, or matches a price-band item, changes nothing.
        /// </summary>
        public static void RollBackItem(int id, string runStamp, string user, ZalroniaDataContext dc)
        {
            // The !IsPriceBandItem filter means an id that points at a price-band row yields null,
            // so band rows cannot be rolled back directly through this method.
            var item = dc.PriceUpdate2RunItems.Where(a => a.Id == id && !a.IsPriceBandItem).FirstOrDefault();
            if (item != null)
            {
                // TargetType is compared after ToLower, so "Order" and "ORDER" also match. Any
                // other value is treated as company wide, and OrderId is then read as a Prices row
                // id.
                if (item.PriceUpdate2.TargetType.ToLower() == "order")
                {
                    // Type is lowercased, so each case label must be lowercase. A type with no
                    // matching case changes nothing in the switch, but the run item is still
                    // stamped below.
                    switch (item.PriceUpdate2.Type.ToLower())
                    {
                        case "skip":
                            // OrderId holds the id of the row to restore and is converted to long
                            // inside the query.
                            var so = dc.SkipOrders.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            // OldPrice must have a value here, because .Value on an empty nullable
                            // throws before any lookup result is used.
                            var neworA = item.OldPrice.Value;
                            decimal? oldorA = null;
                            if (so != null)
                            {
                                // Reference names the price field the run changed. A value outside
                                // these five leaves the order untouched, yet the log line is still
                                // written with an empty old value. This branch has no
                                // SubmitChanges of its own; the change is saved by the
                                // SubmitChanges after the switch.
                                switch (item.Reference)
                                {
                                    case "Delivery":
                                        oldorA = so.DeliveryPrice;
                                        so.DeliveryPrice = neworA;                                        
                                        break;
                                    case "Exchange":
                                        oldorA = so.ExchangePrice;
                                        so.ExchangePrice = neworA;                                        
                                        break;
                                    case "Collection":
                                        oldorA = so.CollectionPrice;
                                        so.CollectionPrice = neworA;
                                        break;
                                    case "Reposition":
                                        oldorA = so.RepositionPrice;
                                        so.RepositionPrice = neworA;
                                        break;
                                    case "WaitNLoad":
                                        oldorA = so.WaitandLoadPrice;
                                        so.WaitandLoadPrice = neworA;
                                        break;
                                }
                                // oldorA.ToString() gives an empty string when oldorA is null.
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.SkipOrder, so.Id.ToString(), item.UpdateType + " Price Rollback", oldorA.ToString(), neworA.ToString(), dc);
                            }
                            break;
                        // Restores TonnageChargeValue and saves before logging, so the log follows
                        // a stored change.
                        case "skip tonnages": 
                            var ssl = dc.SkipOrders.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            var newor = item.OldPrice.Value;
                            decimal? oldor = null;
                            if (ssl != null)
                            {
                                oldor = ssl.TonnageChargeValue;
                                ssl.TonnageChargeValue = newor; 
                                ssl.LastModified = DateTime.Now;
                                ssl.LastModifiedBy = user;
                                dc.SubmitChanges();
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.SkipOrder, ssl.Id.ToString(), "Tonnage Price Rollback", oldor.ToString(), newor.ToString(), dc);
                            }
                            break;
                        // ProdPrice and PricePerUnit both get the recorded old price. Both log
                        // lines use the earlier PricePerUnit as the old value. MaxPrice is
                        // restored and logged only when OldPrice3 was recorded.
                        case "trade":
                            var ti = dc.TradeContractItems.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            var newp = item.OldPrice.Value;
                            var newp3 = item.OldPrice3;
                            decimal? oldp = null;
                            decimal? oldma = null;
                            if (ti != null)
                            {
                                oldp = ti.PricePerUnit;
                                oldma = ti.MaxPrice;
                                ti.ProdPrice = newp;
                                ti.PricePerUnit = newp;
                                if (newp3.HasValue)
                                    ti.MaxPrice = newp3;
                                ti.ModifiedDate = DateTime.Now;
                                ti.ModifiedBy = user;
                                dc.SubmitChanges();
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.TradeContractItem, ti.Id.ToString(), "UnitPrice Rollback", oldp.ToString(), newp.ToString(), dc);
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.TradeContractItem, ti.Id.ToString(), "ProdPrice Rollback", oldp.ToString(), newp.ToString(), dc);
                                if (newp3.HasValue)
                                    LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.TradeContractItem, ti.Id.ToString(), "MaxPrice Rollback", oldma.ToString(), newp3.ToString(), dc);
                            }
                            break;
                        case "trade pay by weights":
                            var tiT = dc.TradeContractItems.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            // Each pay-by-weight field is restored only when its old value was
                            // recorded. For example, OldPrice 12.5 with OldPBWAboveValue null sets
                            // PBWRate to 12.5, leaves PBWAbove as it is, and writes one log line.
                            var newpT = item.OldPrice.HasValue ? new decimal?(item.OldPrice.Value) : null;
                            decimal? oldpT = null;
                            var newpPbwa = item.OldPBWAboveValue.HasValue ? new decimal?(item.OldPBWAboveValue.Value) : null;
                            decimal? oldPba = null;

                            if (tiT != null)
                            {
                                if (newpT.HasValue)
                                {
                                    oldpT = tiT.PBWRate;
                                    tiT.PBWRate = newpT;
                                    LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.TradeContractItem, tiT.Id.ToString(), "Pay By Weight Rate Rollback", oldpT.ToString(), newpT.ToString(), dc);
                                }
                                if (newpPbwa.HasValue)
                                {
                                    oldPba = tiT.PBWAbove;
                                    tiT.PBWAbove = newpPbwa;
                                    LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.TradeContractItem, tiT.Id.ToString(), "Pay By Weight Above Value Rollback", oldPba.ToString(), newpPbwa.ToString(), dc);
                                }
                                tiT.ModifiedDate = DateTime.Now;
                                tiT.ModifiedBy = user;
                                dc.SubmitChanges();
                                // When the update included price bands, every non-deleted banding
                                // of this contract item is rolled back too. This uses the run
                                // stamp stored on the item.
                                if (item.PriceUpdate2.IncludePriceBands)
                                {
                                    foreach (var pb in dc.PriceBandings.Where(a => a.Deleted == false && a.TradeContractItemId == Convert.ToInt64(tiT.Id)))
                                    {
                                        RollbackPriceBandPriceChange(pb, item.PriceUpdate2Id, item.RunStamp, "Trade Pay by Weight", user, dc);
                                    }
                                }
                            }
                            break;
                        // For a zone rate the rollback marks the row deleted instead of restoring
                        // a price, so the log carries empty old and new values.
                        case "zone rate":
                            var zr = dc.ZoneRates.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            if (zr != null)
                            {
                                zr.Deleted = true;
                                zr.LastModified = DateTime.Now;
                                zr.LastModifiedUser = user;
                                dc.SubmitChanges();
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.ZoneRates, zr.Id.ToString(), "ZoneRate Rollback", "", "", dc);
                            }
                            break;
                        // The material order item and each of its non-deleted price bandings are
                        // marked deleted together and saved in one SubmitChanges.
                        case "material":
                            var mo = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            if (mo != null)
                            {
                                mo.Deleted = true;
                                mo.LastModified = DateTime.Now;
                                mo.LastModifiedBy = user;
                                foreach (var a in mo.PriceBandings.Where(x=>!x.Deleted))
                                {
                                    a.Deleted = true;
                                    a.LastModified = DateTime.Now;
                                    a.LastModifiedBy = user;
                                }
                                // With MarkReplacedAsComplete set, Reference holds the id of the
                                // item this one replaced. That item's Status is set back to 0. An
                                // empty Reference skips this step.
                                if (item.PriceUpdate2.MarkReplacedAsComplete && !string.IsNullOrEmpty(item.Reference))
                                {
                                    var mor = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == Convert.ToInt64(item.Reference));
                                    if (mor != null)
                                    {
                                        mor.Status = 0;
                                        mor.LastModified = DateTime.Now;
                                        mor.LastModifiedBy = user;
                                    }
                                }

                                dc.SubmitChanges();

                                // The log is keyed by the parent material order's id, not the
                                // item's id.
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.MaterialOrderItem, mo.MaterialOrder.Id.ToString(), "Material Order Item Rollback", "", "", dc);
                            }
                            break;
                        // Follows the material branch but touches no price bandings. Its log is
                        // keyed by the item's OrderId.
                        case "rmc":
                            var rmo = dc.RMCOrderItems.FirstOrDefault(a => a.Id == Convert.ToInt64(item.OrderId));
                            if (rmo != null)
                            {
                                rmo.Deleted = true;
                                rmo.LastModified = DateTime.Now;
                                rmo.LastModifiedBy = user;

                                if (item.PriceUpdate2.MarkReplacedAsComplete && !string.IsNullOrEmpty(item.Reference))
                                {
                                    var rmor = dc.RMCOrderItems.FirstOrDefault(a => a.Id == Convert.ToInt64(item.Reference));
                                    if (rmor != null)
                                    {
                                        rmor.Status = 0;
                                        rmor.LastModified = DateTime.Now;
                                        rmor.LastModifiedBy = user;
                                    }
                                }

                                dc.SubmitChanges();

                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.RMCOrderItem, rmo.OrderId.ToString(), "RMC Order Item Rollback", "", "", dc);
                            }
                            break;
                        case "skip order charges":
                            // If the charge is not found, the method returns at once, so this run
                            // item is not stamped with RolledBackPriceBy or RolledBackPriceDate.
                            var soc = dc.SkipOrderCharges.FirstOrDefault(a => a.Id == ParseHelper.TryParseLong(item.SkipOrderChargeId));
                            if (soc == null) return;

                            // newPpu, newQty and newTotal equal the recorded old values and are
                            // null when none was recorded.
                            decimal? newPpu = item.OldPPU ?? default(decimal?);
                            decimal? oldPpu = soc.PPU;

                            decimal? newQty = item.OldQty ?? default(decimal?);
                            decimal? oldQty = soc.Qty;

                            decimal? newTotal = item.OldTotal ?? default(decimal?);
                            decimal? oldTotal = soc.Total;

                            // Take OldPPU 10 with current PPU 12 and OldQty 3 with current Qty 3.
                            // The PPU test passes, so PPU becomes 10, Qty stays 3 and Total
                            // becomes OldTotal. If both recorded values already match the current
                            // ones, nothing is written or logged.
                            bool dataChanged = false;
                            // The charge changes only when a PPU or quantity was recorded and it
                            // differs from the current one. Total is then set to OldTotal even if that is null.
                            if ((newPpu != null && newPpu != oldPpu) || (newQty != null && newQty != oldQty))
                            {
                                // update skip order charges
                                if (newPpu != null)
                                    soc.PPU = newPpu;
                                // A quantity is written only when one was recorded, so a PPU-only
                                // rollback keeps the current Qty.
                                if (newQty != null)
                                    soc.Qty = newQty.Value;
                                // Total is copied straight from OldTotal, not recomputed from PPU
                                // times Qty.
                                soc.Total = item.OldTotal;

                                // Both value logs use the SkipOrder table type keyed by the charge
                                // id. The PPU line logs newPpu even when only the quantity
                                // differed.
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.SkipOrder, soc.Id.ToString(), "PPU Price Rollback", oldPpu.ToString(), newPpu.ToString(), dc);
                                LoggedDataHelper.LogValue(Zalronia.Core.LogTableType.SkipOrder, soc.Id.ToString(), "Total Price Rollback", oldTotal.ToString(), newTotal.ToString(), dc);
                                // Also records the charge-table changes against the parent skip
                                // order's id.
                                LogHelper.LogAllTableChanges(soc.SkipOrder.Id, Zalronia.Core.LogTableType.SkipOrderCharges, null, dc);
                                dataChanged = true;
                            }
                            // LastModified and LastModifiedBy are stamped and saved only when a
                            // field was changed above.
                            if (dataChanged)
                            {
                                soc.LastModified = DateTime.Now;
                                soc.LastModifiedBy = user;
                                dc.SubmitChanges();
                            }

                            break;

                    }
                }
                else
                {
                    //company wide
                    RollbackPriceItem(Convert.ToInt64(item.OrderId), user, dc);
                }

                // The stamp is written after every branch except the early return for a missing
                // skip order charge. This SubmitChanges also saves the skip branch's price edit,
                // which has no save of its own.
                item.RolledBackPriceBy = user;
                item.RolledBackPriceDate = DateTime.Now;
                dc.SubmitChanges();
            }

        }

        /// <summary>
        /// Returns ids for one run of one update, skipping deleted items, items of a deleted update
        /// and price-band items. The ids are ordered by Created so rollback follows creation order.
        /// No match gives an empty list.
        /// </summary>
        public static List<long> GetRollBackIds(int priceUpdateId, string runStamp, string user, ZalroniaDataContext dc)
        {
            // The ids come back as long, while RollBackItem takes an int id.
            return dc.PriceUpdate2RunItems.Where(a => !a.Deleted && !a.PriceUpdate2.Deleted && a.PriceUpdate2Id == priceUpdateId && !a.IsPriceBandItem && a.RunStamp == runStamp).OrderBy(a => a.Created).Select(a => a.Id).ToList();
        }

        /// <summary>
        /// Marks the price row deleted along with each of its non-deleted bandings, saved in one
        /// SubmitChanges. An unknown id does nothing.
        /// </summary>
        public static void RollbackPriceItem(Int64 id, string user, ZalroniaDataContext dc)
        {
            var pp = dc.Prices.FirstOrDefault(a => a.Id == id);
            if (pp != null)
            {
                pp.Deleted = true;
                pp.LastModified = DateTime.Now;
                pp.LastModifiedUser = user;

                foreach (var c in pp.PriceBandings.Where(x => !x.Deleted))
                {
                    c.Deleted = true;
                    c.LastModifiedBy = user;
                    c.LastModified = DateTime.Now;
                }

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// An Id that is null or 0 creates a new PriceUpdate2, which is inserted and saved at once
        /// and then filled in and saved again below. Any other Id loads that row. If no row
        /// matches, pricEntry stays null and the property assignments below throw.
        /// </summary>
        public static int SavePriceEntry(PriceIncrease2Helper.PriceEntry priceEntry, string user, ZalroniaDataContext dc)
        {
            PriceUpdate2 pricEntry = null;
            if (priceEntry.Id != null && priceEntry.Id != 0)
            {
                pricEntry = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == priceEntry.Id);
            }
            else
            {
                pricEntry = new PriceUpdate2 { Created = DateTime.Now, CreatedBy = user };
                dc.PriceUpdate2s.InsertOnSubmit(pricEntry);
                dc.SubmitChanges();
            }

            pricEntry.LastModified = DateTime.Now;
            pricEntry.LastModifiedBy = user;
            // An empty string clears the date. Otherwise Convert.ToDateTime parses the text and
            // throws on text it cannot read as a date.
            if (!string.IsNullOrEmpty(priceEntry.StartDate))
            {
                pricEntry.StartDate = Convert.ToDateTime(priceEntry.StartDate);
            }
            else
            {
                pricEntry.StartDate = null;
            }
            pricEntry.Description = priceEntry.Description;
            pricEntry.Type = priceEntry.Type;
            pricEntry.TargetType = priceEntry.TargetType;
            pricEntry.NewPriceType = priceEntry.PriceModificationType;
            pricEntry.NewPriceType2 = priceEntry.PriceModificationType2;
            if (!string.IsNullOrEmpty(priceEntry.Price))
            {
                // Price, Price2 and Price3 use Convert.ToDecimal, which throws on non-numeric
                // text. An empty value stores null.
                pricEntry.NewPriceValue = Convert.ToDecimal(priceEntry.Price);
            }
            else
            {
                pricEntry.NewPriceValue = null;
            }

            if (!string.IsNullOrEmpty(priceEntry.Price2))
            {
                pricEntry.NewPriceValue2 = Convert.ToDecimal(priceEntry.Price2);
            }
            else
            {
                pricEntry.NewPriceValue2 = null;
            }

            if (!string.IsNullOrEmpty(priceEntry.Price3))
            {
                pricEntry.NewPriceValue3 = Convert.ToDecimal(priceEntry.Price3);
            }
            else
            {
                pricEntry.NewPriceValue3 = null;
            }

            // Price4 to Price10 and the later decimal fields go through CastAsDecimal with null as
            // its argument instead of the explicit empty check used above.
            pricEntry.NewPriceValue4 = priceEntry.Price4.CastAsDecimal(null); 
            pricEntry.NewPriceValue5 = priceEntry.Price5.CastAsDecimal(null); 
            pricEntry.NewPriceValue6 = priceEntry.Price6.CastAsDecimal(null);
            pricEntry.NewPriceValue7 = priceEntry.Price7.CastAsDecimal(null);
            pricEntry.NewPriceValue8 = priceEntry.Price8.CastAsDecimal(null);
            pricEntry.NewPriceValue9 = priceEntry.Price9.CastAsDecimal(null);
            pricEntry.NewPriceValue10 = priceEntry.Price10.CastAsDecimal(null); 

            pricEntry.IncludePriceBands = priceEntry.IncludePriceBands;
            pricEntry.PBWAboveKGChange = priceEntry.PBWAboveKGChange.CastAsDecimal(null);

            pricEntry.SkipOrderChargesPPU = priceEntry.SkipOrderChargesPPU.CastAsDecimal(null);
            pricEntry.SkipOrderChargesQty = priceEntry.SkipOrderChargesQty.CastAsDecimal(null);

            pricEntry.EmailTo = priceEntry.EmailTo;
            if (!string.IsNullOrEmpty(priceEntry.OrdersGreaterThanDate))
            {
                pricEntry.OrdersGreaterThanDate = Convert.ToDateTime(priceEntry.OrdersGreaterThanDate);
            }
            else
            {
                pricEntry.OrdersGreaterThanDate = null;
            }

            if (!string.IsNullOrEmpty(priceEntry.PriceEndate))
            {
                pricEntry.PriceEndate = Convert.ToDateTime(priceEntry.PriceEndate);
            }
            else
            {
                pricEntry.PriceEndate = null;
            }

            pricEntry.OrderMustHaveJob = priceEntry.OrderMustHaveJob;
            pricEntry.OrderMustHaveValue = priceEntry.OrderMustHaveValue;
            pricEntry.PriceChangeMinMax = priceEntry.PriceChangeMinMax;
            pricEntry.OrderAddTonnage = priceEntry.OrderAddTonnage;

            pricEntry.MarkReplacedAsComplete = priceEntry.MarkReplacedAsComplete;
            pricEntry.IncreaseJobsAfterRun = priceEntry.IncreaseJobsAfterRun;

            // Each filter becomes "$$Type&&Values&&Include", and Substring(2) drops the leading
            // "$$" of the first one. For example, filters (Customer, "5,7", true) and (Depot, "2",
            // false) give "Customer&&5,7&&True$$Depot&&2&&False". No filters store an empty
            // string.
            if(priceEntry.Filters.Any())
            {
                var sb = new StringBuilder();
                foreach (var filter in priceEntry.Filters)
                {
                    sb.Append("$$" + filter.Type + "&&" + filter.Values + "&&" + filter.Include.ToString());
                }
                pricEntry.Filters = sb.ToString().Substring(2);
            }
            else
            {
                pricEntry.Filters = "";
            }

            dc.SubmitChanges();

            // Returns the saved row's Id. For a new entry this is the row inserted at the start.
            return pricEntry.Id;
        }
    }
}
