/*
 * Works out what share of a product's waste is recycled or energy-recovered, choosing between two
 * sources by the agencyenabled setting, which is loaded again on each call. With the setting on,
 * the outlet's ratio from OutletWasteRatioHelper decides both the flags and the percentages. With
 * it off, the product's Recycled and EnergyRecovery flags decide which percentages apply, taken
 * from dated rows via ProductRecyclePercentageHelper or else from the product itself.
 * GetProductDiversionPercentages resolves one answer for one event time, while
 * GetAllProductDiversionPercentages returns every date range, tagged with the caller's
 * smartWasteProductId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia.Lookups.Products;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Lookups.Products
{
    public class ProductWasteDestinationHelper
    {
        /// <summary>
        /// One entry from GetAllProductDiversionPercentages; null FromDate and ToDate mean no date
        /// range, as in the agency result or the product fallback.
        /// </summary>
        public class ProductDiversionPercentagesWithDates
        {
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public bool Recycled { get; set; }
            public decimal RecyclePercentage { get; set; }
            public bool EnergyRecovered { get; set; }
            public decimal EnergyRecoveryPercentage { get; set; }

            public string SmartWasteProductId { get; set; }
        }
        /// <summary>
        /// Undated result of GetProductDiversionPercentages; a percentage here is nonzero only when
        /// its flag is true.
        /// </summary>
        public class ProductDiversionPercentages
        {
            public bool Recycled { get; set; }
            public decimal RecyclePercentage { get; set; }
            public bool EnergyRecovered { get; set; }
            public decimal EnergyRecoveryPercentage { get; set; }
        }

        // Get ProductDiversionPercentages
        public static ProductDiversionPercentages GetProductDiversionPercentages(Zalronia.DataBase.Product product, int? outletId, DateTime? eventTimestamp, ZalroniaDataContext dc)
        {
            // Always returns an object, never null: with a null product every flag is false and
            // every percentage 0.
            ProductDiversionPercentages rtn = new ProductDiversionPercentages();

            if (product != null) // Get the product diversion info for the ticket line
            {
                // A null Recycled on the product counts as false.
                rtn.Recycled = product.Recycled.GetValueOrDefault();
                rtn.EnergyRecovered = product.EnergyRecovery;

                // If Agency feature is on handle different when retrieving the default diversion percentages
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false))
                {
                    OutletWasteRatioHelper.OutletWasteRationReturn outletWasteRatio = OutletWasteRatioHelper.GetRecycleRatio(product.Id, outletId, dc); // Get the outlet product waste ratio
                    if (outletWasteRatio != null)
                    {
                        // Under the agency setting the outlet ratio overrides the product's own
                        // flags. A flag is true only for a present, nonzero ratio, e.g.
                        // RecycleRatio 0 gives Recycled false and RecyclePercentage 0.
                        rtn.Recycled = outletWasteRatio.RecycleRatio != null && outletWasteRatio.RecycleRatio != 0;
                        rtn.RecyclePercentage = outletWasteRatio.RecycleRatio.GetValueOrDefault();

                        rtn.EnergyRecovered = outletWasteRatio.EnergyRecoveryRatio != null && outletWasteRatio.EnergyRecoveryRatio != 0;
                        rtn.EnergyRecoveryPercentage = outletWasteRatio.EnergyRecoveryRatio.GetValueOrDefault();
                    }
                    else
                    {
                        // Without an outlet ratio both flags are cleared, so the product's own
                        // flags no longer count.
                        rtn.Recycled = false;
                        rtn.EnergyRecovered = false;
                    }
                }
                else
                {
                    ProductRecyclePercentageHelper.ProductRecyclePercentageReturn productRecyclePercentage = null;
                    // The dated lookup runs only when an event time is given; otherwise the
                    // product's stored percentages are the only source.
                    if (eventTimestamp.HasValue)
                    {
                        productRecyclePercentage = ProductRecyclePercentageHelper.Get_RecyclePercentage(product.Id, eventTimestamp.Value, dc);
                    }
                    // A percentage is filled only when the product's flag is set, so a dated row
                    // of 40 for a product with Recycled false still yields RecyclePercentage 0.
                    // When a dated row is found, it supplies both percentages.
                    if (rtn.Recycled)
                    {
                        if (productRecyclePercentage != null)
                        {
                            rtn.RecyclePercentage = productRecyclePercentage.RecyclePercentage;
                        }
                        else
                        {
                            rtn.RecyclePercentage = product.RecycledPercentage.GetValueOrDefault();
                        }
                    }
                    if (rtn.EnergyRecovered)
                    {
                        if (productRecyclePercentage != null)
                        {
                            rtn.EnergyRecoveryPercentage = productRecyclePercentage.EnergyRecoveryPercentage;
                        }
                        else
                        {
                            rtn.EnergyRecoveryPercentage = product.EnergyRecoveredPercentage.GetValueOrDefault();
                        }
                    }
                }
            }

            return rtn;
        }

        /// <summary>
        /// Returns an empty list for a null product. Under the agency setting the list has at most
        /// one undated entry and is empty when the outlet has no ratio, unlike
        /// GetProductDiversionPercentages, which returns cleared flags in that case.
        /// </summary>
        public static List<ProductDiversionPercentagesWithDates> GetAllProductDiversionPercentages(Zalronia.DataBase.Product product, int? outletId, string smartWasteProductId, ZalroniaDataContext dc)
        {
            List<ProductDiversionPercentagesWithDates> rtn = new List<ProductDiversionPercentagesWithDates>();

            if (product != null)
            {
                bool recycled = product.Recycled.GetValueOrDefault();
                bool energyRecovered = product.EnergyRecovery;

                // If Agency feature is on handle different when retrieving the default diversion percentages
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false))
                {
                    OutletWasteRatioHelper.OutletWasteRationReturn outletProductWasteRatio = OutletWasteRatioHelper.GetRecycleRatio(product.Id, outletId, dc); // Get the outlet product waste ratio
                    if (outletProductWasteRatio != null)
                    {
                        ProductDiversionPercentagesWithDates p = new ProductDiversionPercentagesWithDates
                        {
                            Recycled = outletProductWasteRatio.RecycleRatio != null && outletProductWasteRatio.RecycleRatio != 0,
                            RecyclePercentage = outletProductWasteRatio.RecycleRatio.GetValueOrDefault(),
                            EnergyRecovered = outletProductWasteRatio.EnergyRecoveryRatio != null && outletProductWasteRatio.EnergyRecoveryRatio != 0,
                            EnergyRecoveryPercentage = outletProductWasteRatio.EnergyRecoveryRatio.GetValueOrDefault(),
                            SmartWasteProductId = smartWasteProductId
                        };
                        rtn.Add(p);
                    }
                }
                else
                {
                    // A SearchParam holding only ProductId returns every non-deleted row for the
                    // product regardless of dates; ToList runs the query here.
                    List<Zalronia.DataBase.ProductRecyclePercentage> productRecyclePercentages = ProductRecyclePercentageHelper.Get_ProductRecyclePercentages(new ProductRecyclePercentageHelper.SearchParam { ProductId = product.Id }, dc).ToList();
                    if (productRecyclePercentages != null && productRecyclePercentages.Any())
                    {
                        foreach (var productRecyclePercentage in productRecyclePercentages)
                        {
                            // Rows with just one of StartDate and EndDate set are skipped, and
                            // rows with both set or both empty are kept. If every row is skipped
                            // the list comes back empty, because the product fallback below runs
                            // only when no rows exist at all.
                            if ((productRecyclePercentage.StartDate.HasValue && productRecyclePercentage.EndDate.HasValue) ||
                                (!productRecyclePercentage.StartDate.HasValue && !productRecyclePercentage.EndDate.HasValue))
                            {
                                ProductDiversionPercentagesWithDates p = new ProductDiversionPercentagesWithDates
                                {
                                    FromDate = productRecyclePercentage.StartDate,
                                    ToDate = productRecyclePercentage.EndDate,
                                    SmartWasteProductId = smartWasteProductId
                                };

                                // Flags come from the product, not the row, so a row's percentage
                                // is copied only for a flag the product has set.
                                if (recycled)
                                {
                                    p.Recycled = true;
                                    p.RecyclePercentage = productRecyclePercentage.RecyclePercentage;
                                }

                                if (energyRecovered)
                                {
                                    p.EnergyRecovered = true;
                                    p.EnergyRecoveryPercentage = productRecyclePercentage.EnergyRecoveryPercentage;
                                }

                                rtn.Add(p);
                            }
                        }
                    }
                    else // no recycle record then default to product
                    {
                        // With no dated rows, one undated entry carries the product's stored
                        // percentages, each 0 when null or when its flag is off.
                        ProductDiversionPercentagesWithDates p = new ProductDiversionPercentagesWithDates { SmartWasteProductId = smartWasteProductId };

                        if (recycled)
                        {
                            p.Recycled = true;
                            p.RecyclePercentage = product.RecycledPercentage.GetValueOrDefault();
                        }

                        if (energyRecovered)
                        {
                            p.EnergyRecovered = true;
                            p.EnergyRecoveryPercentage = product.EnergyRecoveredPercentage.GetValueOrDefault();
                        }

                        rtn.Add(p);
                    }
                }
            }

            return rtn;
        }
    }
}
