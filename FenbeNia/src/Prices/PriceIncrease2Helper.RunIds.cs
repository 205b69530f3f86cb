/*
 * Collects the ids of the rows that a stored price-update definition targets. It loads the
 * definition by id, merges its filter groups, and returns an empty list when the definition is
 * missing or none of its four change values is set. Otherwise it switches on the definition's Type
 * and, for most types, on whether TargetType is "order", calls the matching data-gathering helper
 * of this partial class, and projects each returned row to a long id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Each early exit returns this fresh empty runList, so those paths give an empty list
        /// rather than null.
        /// </summary>
        public static List<long> GetPriceRunIds(int id, string user, ZalroniaDataContext dc)
        {
            List<long> runList = new List<long>();
            // FirstOrDefault yields null when no row has this id, which the next line turns into
            // an empty result.
            var priceManagement = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);
            if (priceManagement == null) return runList;

            // Filters on the loaded entity is overwritten with the combined groups before any
            // helper runs, so every helper reads the merged form.
            priceManagement.Filters = CombineFilterGroups(priceManagement.Filters);

            var dateTimeStr = DateTime.Now.ToString();
            // A definition with NewPriceValue, PBWAboveKGChange, SkipOrderChargesPPU and
            // SkipOrderChargesQty all null gathers no ids and returns before any helper query.
            if (priceManagement.NewPriceValue == null && priceManagement.PBWAboveKGChange == null && priceManagement.SkipOrderChargesPPU == null && priceManagement.SkipOrderChargesQty == null)
                return runList;

            // Only the list for the chosen branch is filled; the others stay null.
            List<PriceIncrease2Helper.ZoneRateIncreaseData> zoneRateData = null;
            List<PriceIncrease2Helper.SkipOrderIncreaseData> skipOrderData = null;
            List<PriceIncrease2Helper.SkipOrderChargesData> skipOrderChargesData = null;
            List<PriceIncrease2Helper.MaterialOrderIncreaseData> materialOrderData = null;
            List<PriceIncrease2Helper.RMCOrderIncreaseData> rmcOrderData = null;
            List<PriceIncrease2Helper.SkipTradeIncreaseData> skipTradeOrderData = null;
            List<PriceIncrease2Helper.SkipPriceIncreaseData> priceData = null;
            
            switch (priceManagement.Type)
            {
                case "Skip":
                    // TargetType must be non-null on this path because ToLower is called on it;
                    // the comparison ignores case, so "Order" also matches.
                    if (priceManagement.TargetType.ToLower() == "order")
                    {
                        // The bool is the only difference from the "Skip Tonnages" branch, which
                        // passes true to the same helper.
                        skipOrderData = GetSkipOrderData(priceManagement, false, user, dc);
                        return skipOrderData.Select(a => a.Id).ToList();
                    }
                    else
                    {
                        // For Skip, Skip Tonnages, Trade, Trade Pay By Weights, Material and RMC,
                        // any non-order target falls back to GetPriceData, the same path as
                        // "Price".
                        priceData = GetPriceData(priceManagement, user, dc);
                        return priceData.Select(a => a.Id).ToList(); 
                    }
                case "Skip Tonnages":
                    if (priceManagement.TargetType.ToLower() == "order")
                    {
                        skipOrderData = GetSkipOrderData(priceManagement, true, user, dc);
                        return skipOrderData.Select(a => a.Id).ToList(); 
                    }
                    else
                    {
                        priceData = GetPriceData(priceManagement, user, dc);
                        return priceData.Select(a => a.Id).ToList(); 
                    }
                case "Trade":
                    if (priceManagement.TargetType.ToLower() == "order")
                    {
                        skipTradeOrderData = GetTradeOrderData(priceManagement, false, false, user, dc);
                        return skipTradeOrderData.Select(a => a.Id).ToList(); 
                    }
                    else
                    {
                        priceData = GetPriceData(priceManagement, user, dc);
                        return priceData.Select(a => a.Id).ToList(); 
                    }
                case "Trade Pay By Weights":
                    if (priceManagement.TargetType.ToLower() == "order")
                    {
                        // Plain Trade passes false, false; this branch passes true plus the
                        // definition's IncludePriceBands setting.
                        skipTradeOrderData = GetTradeOrderData(priceManagement, true, priceManagement.IncludePriceBands, user, dc);
                        return skipTradeOrderData.Select(a => a.Id).ToList(); 
                    }
                    else
                    {
                        priceData = GetPriceData(priceManagement, user, dc);
                        return priceData.Select(a => a.Id).ToList(); 
                    }
                case "Price":
                    priceData = GetPriceData(priceManagement, user, dc);
                    return priceData.Select(a => a.Id).ToList(); 
                case "Zone Rate":
                    zoneRateData = GetZoneRateData(priceManagement, user, dc);
                    return zoneRateData.Select(a => a.Id).ToList();
                case "Material":
                    if (priceManagement.TargetType.ToLower() == "order")
                    {
                        materialOrderData = GetMaterialOrderData(priceManagement, false, user, dc);
                        // Material and RMC order rows are projected to OrderItemId instead of Id.
                        return materialOrderData.Select(a => a.OrderItemId).ToList(); 
                    }
                    else
                    {
                        priceData = GetPriceData(priceManagement, user, dc);
                        return priceData.Select(a => a.Id).ToList(); 
                    }
                case "RMC":
                    if (priceManagement.TargetType.ToLower() == "order")
                    {
                        rmcOrderData = GetRMCOrderData(priceManagement, false, user, dc);
                        return rmcOrderData.Select(a => a.OrderItemId).ToList(); 
                    }
                    else
                    {
                        priceData = GetPriceData(priceManagement, user, dc);
                        return priceData.Select(a => a.Id).ToList(); 
                    }
                // Like "Zone Rate", this type ignores TargetType entirely.
                case "Skip Order Charges":
                    skipOrderChargesData = GetSkipOrderItemData(priceManagement, false, user, dc);
                    return skipOrderChargesData.Select(a => a.Id).ToList();
            }
            // Reached only when Type matches no case; string switches compare exactly, so "skip"
            // in lower case ends here with an empty list.
            return runList;
        }
    }
}
