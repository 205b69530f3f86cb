/*
 * Builds the rate set for one outlet. It collects diversion percentages for every non-deleted
 * product that has at least one non-deleted SmartWaste mapping, groups them by their date range,
 * and turns each group into one rate entry that holds per-product recycling and energy-recovery
 * figures. A blank outlet code, or an outlet the lookup cannot find, returns an object with only
 * OutletCode set and an empty Rates list. Dates and percentages are formatted with
 * ToShortDateString and Convert.ToString, so the output text follows the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.External.SmartWaste;
using FenbeNia.Lookups.Products;
using Zalronia.DataBase;

namespace FenbeNia.SmartWaste
{
    public class SmartWasteOutletRecycleRatesHelper
    {
        public class OutletProductRecycleRate
        {
            public OutletProductRecycleRate()
            {
                // Rates starts as an empty list, so every early exit in
                // GetOutletProductRecycleRates still returns a usable, empty collection.
                Rates = new List<ExternalSmartWasteHelper.rate>();
            }

            public string OutletCode { get; set; }

            public List<ExternalSmartWasteHelper.rate> Rates { get; set; }
        }

        public static OutletProductRecycleRate GetOutletProductRecycleRates(string tipOutletCode, ZalroniaDataContext dc)
        {
            OutletProductRecycleRate recycleRates = new OutletProductRecycleRate(){OutletCode = tipOutletCode};

            if (!string.IsNullOrWhiteSpace(tipOutletCode))
            {
                //Get the outlet
                var outlet = OutletHelper.cq_GetOutletId_ByCode(tipOutletCode, dc);
                if (outlet != null)
                {
                    List<ProductWasteDestinationHelper.ProductDiversionPercentagesWithDates> rateHelpers =
                        new List<ProductWasteDestinationHelper.ProductDiversionPercentagesWithDates>();
                    // Only ids are queried here, and each product is then loaded separately
                    // through ProductHelper, so there is one lookup per mapped product.
                    var prodIds = dc.Products
                        .Where(a => a.Deleted == false && a.SmartWasteProductMappings.Any(b => b.Deleted == false))
                        .Select(a => a.Id)
                        .ToList();
                    foreach (var prodId in prodIds)
                    {
                        var prod = ProductHelper.GetProductFromId(prodId, dc);
                        if (prod!=null)
                        {
                            ExternalSmartWasteHelper.productRate productRate =
                                new ExternalSmartWasteHelper.productRate();
                            var smartWasteProd = SmartWasteHelper.Get_SmartWasteProduct_ForProduct(prod);
                            // A product that has no SmartWaste product contributes nothing, and it
                            // is skipped without any log.
                            if (smartWasteProd!=null)
                            {
                                productRate.productID = smartWasteProd.SmartWasteId;
                                var prodDiversionPercents =
                                    ProductWasteDestinationHelper.GetAllProductDiversionPercentages(prod, outlet.Value,
                                        smartWasteProd.SmartWasteId, dc);
                                rateHelpers.AddRange(prodDiversionPercents);
                            }
                        }
                    }

                    // The key is an anonymous type, so groups match on the values of FromDate and
                    // ToDate. Percentages from different products that share the same date pair
                    // end up in one rate entry.
                    var groupedRates = rateHelpers.GroupBy(a => new {a.FromDate, a.ToDate}).Select(g => new
                    {
                        g.Key.FromDate,
                        g.Key.ToDate,
                        Percentages = g.Select(a => a).ToList()
                    });

                    foreach (var rate in groupedRates)
                    {
                        // The group-level rates stay "0"; the real figures are carried only by the
                        // per-product entries added below.
                        var newRate = new ExternalSmartWasteHelper.rate()
                        {
                            recyclingRate = "0",
                            energyRecoveryRate = "0"
                        };
                        // A group missing either date gets the default range. For example, both a
                        // (null, null) group and a (1 Mar 2020, null) group become 1 Jan 2000 to
                        // 31 Dec of the current year.
                        if (!rate.FromDate.HasValue || !rate.ToDate.HasValue)
                        {
                            newRate.startDate = new DateTime(2000, 1, 1).ToShortDateString();
                            newRate.endDate = new DateTime(DateTime.Now.Year, 12, 31).ToShortDateString();
                        }
                        else
                        {
                            newRate.startDate = rate.FromDate.Value.ToShortDateString();
                            newRate.endDate = rate.ToDate.Value.ToShortDateString();
                        }
                        foreach (var p in rate.Percentages)
                        {
                            if (p.RecyclePercentage > 0 || p.EnergyRecoveryPercentage > 0)
                            {
                                var productRate = new ExternalSmartWasteHelper.productRate()
                            {
                                productID = p.SmartWasteProductId,
                                recyclingRate = Convert.ToString(p.RecyclePercentage),
                                energyRecoveryRate = Convert.ToString(p.EnergyRecoveryPercentage)
                            };
                            newRate.destinationProductRate.Add(productRate);
                            }
                        }
                        recycleRates.Rates.Add(newRate);
                    }
                }
            }

            return recycleRates;
        }
    }
}
