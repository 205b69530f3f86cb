/*
 * Reads recycle and energy recovery ratios, and a waste management route, from non-deleted
 * OutletWasteRatios rows keyed by product and outlet, plus supplier for routes. Both lookups try
 * an exact match first and then fall back. Ratios fall back to the outlet whose code is stored in
 * a setting, and routes fall back to the row with no outlet. When nothing matches, the result
 * holds nulls and no exception is thrown.
 */
using Zalronia.DataBase;
using System.Linq;

namespace FenbeNia
{
    public class OutletWasteRatioHelper
    {
        /// <summary>
        /// Both ratios stay null when no row matches, so a null means "no ratio found", not zero.
        /// </summary>
        public class OutletWasteRationReturn
        {
            public decimal? RecycleRatio { get; set; }
            public decimal? EnergyRecoveryRatio { get; set; }
        }

        public static OutletWasteRationReturn GetRecycleRatio(int? productId, int? outletId, ZalroniaDataContext dc)
        {
            var result = new OutletWasteRationReturn();

            var owr = dc.OutletWasteRatios.Where(x => x.Deleted == false).Where(x => x.ProductId == productId && x.OutletId == outletId).FirstOrDefault();
            if(owr == null)
            {
                // If this setting is empty or unset, no fallback lookup runs and both ratios stay
                // null.
                string DefaultOWROutletCode = SettingsHelper.LoadSetting("advancedwasteoutletwasteratiodefaultoutlet", dc);
                if(!string.IsNullOrEmpty(DefaultOWROutletCode))
                {
                    var defaultowr = dc.OutletWasteRatios.Where(x => x.Deleted == false).Where(x => x.ProductId == productId && x.Outlet.Code == DefaultOWROutletCode).FirstOrDefault();
                    if(defaultowr != null)
                    {
                        result.RecycleRatio = defaultowr.RecycleRatio;
                        result.EnergyRecoveryRatio = defaultowr.EnergyRecoveryRatio;
                    }
                }
            }
            else
            {
                result.RecycleRatio = owr.RecycleRatio;
                result.EnergyRecoveryRatio = owr.EnergyRecoveryRatio;
            }

            return result;
        }

        public static int? GetSmartWasteWasteManagementRoute(int productId, int supplierId, int? outletId, ZalroniaDataContext dc)
        {
            // With an outletId, only that outlet's row qualifies; with a null outletId, only rows
            // that have no outlet qualify.
            var smartWasteWMR = dc.OutletWasteRatios.Where(x => x.Deleted == false 
                                                                && x.ProductId == productId 
                                                                && x.SupplierId == supplierId 
                                                                && (outletId != null ? x.OutletId == outletId : x.OutletId == null)
                                                            ).Select(x => x.SmartWasteWasteManagementRoute).FirstOrDefault();

            // A missing route for the outlet falls back to the supplier's outlet-less row for the
            // same product. For example, product 5, supplier 2, outlet 9 with no route set returns
            // the route of the product 5/supplier 2 row that has no outlet, or null. When outletId
            // was already null, this repeats the first query.
            if(!smartWasteWMR.HasValue)
            {
                smartWasteWMR = dc.OutletWasteRatios.Where(x => x.Deleted == false 
                                                            && x.ProductId == productId 
                                                            && x.SupplierId == supplierId 
                                                            && x.OutletId == null
                                                        ).Select(x => x.SmartWasteWasteManagementRoute).FirstOrDefault();
            }

            return smartWasteWMR;
        }
    }
}
