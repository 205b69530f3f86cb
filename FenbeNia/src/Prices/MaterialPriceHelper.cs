/*
 * Works out material product prices, haulage, tax, VAT and net totals for order and job lines, and
 * re-prices saved material orders. GetMaterialPrices walks each InputParamters item in turn. It
 * resolves a saved order item, job item or job, takes stored or banded prices from them, and
 * otherwise falls back through a chain of GetProductPrice lookups that drop one criterion at a
 * time. It then applies min/max totals, haulage, tax and VAT and adds the line to a
 * PriceQueryOutput. CalculateMaterialProductPrice, CaclCostBase and MaterialSupplierCalcCostBase
 * run a similar widening search for order entry, and CalculateMaterialCost turns that result into
 * a MaterialCostDetail and fills haulage text boxes. The banding methods pick a band price from
 * quantities accumulated in transactions, and several methods save through the shared
 * ZalroniaDataContext with SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using FenbeNia.Lookups;
using Zalronia.Core;
using Zalronia.DataBase;
using static FenbeNia.Prices.MaterialPriceHelper;

namespace FenbeNia.Prices
{
    /// <summary>
    /// Holds no instance state of its own: every method is static and works only on its parameters,
    /// the settings read through SettingsHelper and the data context passed in. The nested classes
    /// are the inputs and outputs those methods exchange.
    /// </summary>
    public class MaterialPriceHelper
    {
        /// <summary>
        /// Compared with PriceBandings.BandingPeriodId in GetMaterialPrices and
        /// CalculateMaterialProductPrice. These two ids route pricing to the quantity-driven band
        /// helpers in PriceHelper. Any other period id, or no band row at all, takes the
        /// single-band path through GetProductBandPriceRef or GetProductBandPrice instead.
        /// </summary>
        private const int CumulativeBandsPeriodId = 2;
        /// <summary>
        /// Selects GetFixedBandsQuantityProductPrice. This is separate from the branch commented as
        /// fixed price band further down, which handles every period id other than these two.
        /// </summary>
        private const int FixedBandsPeriodId = 3;

        /// <summary>
        /// Lookup the material order item.  This is used to get the product pricing information for an existing job
        /// </summary>
        /// <param name="matOrderItemId">The material order item on the job</param>
        /// <param name="param">parameters used for lookup of a material order item</param>
        /// <param name="dc">Data context</param>
        /// <returns></returns>
        public static MaterialOrderItem FindMaterialOrderItem(long? matOrderItemId, InputParamters param, ZalroniaDataContext dc)
        {
            // First attempt matches live lines of the given order by product and outlet. When
            // several lines match, ordering by Status makes the lowest status win. When
            // ExcludeRebateHidden is false, the rebate condition reduces to true and hidden lines
            // also qualify.
            MaterialOrderItem orderItem = dc.MaterialOrderItems
                                            .Where(moi => moi.MaterialOrderId == param.MaterialOrderId &&
                                                          moi.Deleted == false &&
                                                          moi.ProductId == param.PriceLookupParams.ProductId &&
                                                          moi.OutletId == param.PriceLookupParams.OutletId &&
                                                          (param.ExcludeRebateHidden ? moi.RebateHidden == false : true))
                                            .OrderBy(moi => moi.Status)
                                            .FirstOrDefault();
            // Second attempt looks the line up by the explicit id alone, with no Deleted or
            // RebateHidden filter, so it can return a line the first query excluded.
            if (orderItem == null)
            {
                //try looking it up by the jobMaterialOrderItemId if it was passed in
                if (matOrderItemId != null)
                {
                    orderItem = dc.MaterialOrderItems.Where(moi => moi.Id == matOrderItemId).SingleOrDefault();
                }
            }

            // Third attempt goes through the job: it takes the order item linked to the first live
            // job item that has one. The method returns null when all three attempts fail, for
            // example when no job matches MaterialJobId.
            if (orderItem == null)
            {
                //try looking it up from the job details
                MaterialJob material_job = dc.MaterialJobs.Where(mj => mj.Id == param.MaterialJobId).SingleOrDefault();
                if (material_job != null)
                {
                    orderItem = material_job.MaterialJobItems.Where(mji => !mji.Deleted &&
                                                                            mji.MaterialOrderItem != null &&
                                                                            (param.ExcludeRebateHidden ? mji.RebateHidden == false : true))
                                                                 .Select(mji => mji.MaterialOrderItem)
                                                                 .FirstOrDefault();
                }
            }
            return orderItem;
        }

        /// <summary>
        /// Get material prices
        /// </summary>
        /// <param name="priceItems">List of price parameters</param>
        /// <param name="dc">Zalronia database connection context</param>
        /// <returns>Returns priceable info</returns>
        public static PriceQueryOutput GetMaterialPrices(List<InputParamters> priceItems, ZalroniaDataContext dc)
        {
            // Passes orderLookup as false. A supplied MaterialOrderItemId is then loaded directly,
            // and a named job item takes precedence over the order item when choosing how to price
            // the line.
            return GetMaterialPrices(priceItems, false, dc);
        }

        /// <summary>
        /// Get material prices
        /// </summary>
        /// <param name="priceItems">List of price parameters</param>
        /// <param name="orderLookup">Specific order lookup, default false</param>
        /// <param name="dc">Zalronia database connection context</param>
        /// <returns>Returns priceable info</returns>
        public static PriceQueryOutput GetMaterialPrices(List<InputParamters> priceItems, bool orderLookup, ZalroniaDataContext dc)
        {
            //vat rates table are over 100. E.g 11%
            const int vatRateBase = 100;

            // The output totals Net, Vat and Tax are sums of each line's rounded Net, its Vat and
            // its Tax. Lines are appended in the same order as the input list.
            PriceQueryOutput priceOutput = new PriceQueryOutput();

            // Any exception stops the remaining items. The catch only logs, so the method still
            // returns the output built so far, holding the lines completed before the failure and
            // their totals.
            try
            {
                // Read once per call. The value is handed to every
                // PriceHelper.GetMaterialUnitPrice call and is checked again when deriving
                // ProductPrice for prepaid lines.
                bool purchasingApplicable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc));

                // Each item is priced independently, but item.ProductPrice and item.UnitPrice are
                // written back onto the caller's InputParamters objects. A value the caller
                // already supplied is kept and skips the matching lookup, so a second call with
                // the same list starts from the prices filled in by the first.
                foreach (InputParamters item in priceItems)
                {
                    // Qty echoes the requested quantity and is what HaulageSellNet multiplies by.
                    // The two haulage unit codes are left at the char default here until the order
                    // or job path sets them.
                    PriceOutputItem outputItem = new PriceOutputItem()
                    {
                        Qty = item.Quantity,
                        //tax
                        Tax = 0,
                        HaulageSellUnitPrice = 0,
                        MinMaxPriceAdjusted = false,
                        ProductPrice = 0,
                        UnitPrice = 0,
                        HaulageCostUnitPrice = 0
                    };
                    // Which of orderItem and jobItem end up set decides every later branch: an
                    // order item without a job item (order path), a job item (job path), or
                    // neither (pure lookup path).
                    MaterialOrderItem orderItem = null;
                    MaterialJobItem jobItem = null;
                    MaterialJob material_job = null;

                    // True when the job was paid before weighing. It switches the min/max and tax
                    // quantities and the Net calculation to the job's stored qty, and it skips
                    // price banding on the order path.
                    bool prePayDetected = false;
                    // Copied from the job. On prepaid jobs, the second min/max pass still runs
                    // only when this flag is set.
                    bool minMaxPriceAdjusted = false;

                    // qty and itemUnitPrice come from a stored job item and feed the prepaid Net.
                    // matproductQty starts as the requested quantity and is later replaced by qty
                    // when flat-rate prices are divided per unit.
                    decimal? qty = null;
                    decimal? itemUnitPrice = null;

                    decimal? matproductQty = item.Quantity;
                    decimal? taxRate = null;

                    // With orderLookup true this direct load is skipped, so the order item can
                    // only come from FindMaterialOrderItem below. Deleted or hidden lines are
                    // never taken here.
                    if (item.MaterialOrderItemId.HasValue && !orderLookup)
                    {
                        orderItem = dc.MaterialOrderItems.Where(a => a.Deleted == false && a.Id == item.MaterialOrderItemId && a.Hidden == false).FirstOrDefault();
                    }

                    if (item.MaterialJobId != null)
                    {
                        // A deleted job is ignored, which leaves material_job null and skips the
                        // job-based detection entirely.
                        material_job = dc.MaterialJobs.Where(a => a.Deleted == false && a.Id == item.MaterialJobId).FirstOrDefault();

                        if (material_job != null)
                        {
                            minMaxPriceAdjusted = material_job.MinMaxPriceAdjusted;

                            // Only the first weighbridge job linked to this material job is
                            // considered. Its Created time is compared with the payment date to
                            // decide whether the job was prepaid.
                            WeighbridgeJob wbJob = dc.WeighbridgeJobs.Where(a => a.MaterialJobId == material_job.Id).FirstOrDefault();

                            PayDetail payDetail = GetPaidValueOfMaterialJob(material_job.Id, dc);
                            if (payDetail != null)
                            {
                                // Prepaid means a positive payment and either no weighbridge job
                                // yet, or a payment dated strictly before the weighbridge job was
                                // created. Example: a payment at 09:00 with a weighbridge job
                                // created at 10:00 gives true, a payment at 11:00 gives false, and
                                // when a weighbridge job exists a missing date on either side
                                // gives false.
                                prePayDetected = payDetail.Payment > 0 && (wbJob == null || (payDetail.Date != null && wbJob.Created != null && payDetail.Date.Value < wbJob.Created));
                            }
                            // Set only when MaterialJobItemId names one of this job's items. A job
                            // item found here sends the line down the job path unless orderLookup
                            // is true.
                            jobItem = material_job.MaterialJobItems.SingleOrDefault(ji => ji.Id == item.MaterialJobItemId);
                            // When no order item was loaded directly, the method borrows qty and
                            // unit price from the named job item, or else from the first live job
                            // item that passes the rebate filter. It then searches for an order
                            // item through FindMaterialOrderItem using this item's order, product
                            // and outlet.
                            if (orderItem == null && material_job.MaterialJobItems.Count > 0)
                            {
                                MaterialJobItem rebatable = jobItem ?? material_job.MaterialJobItems.Where(mji => !mji.Deleted && (item.ExcludeRebateHidden ? !mji.RebateHidden : true)).FirstOrDefault(); //Take on the qty & price details if it's not found on order item details
                                if (rebatable != null)
                                {
                                    // May still return null, in which case the line is priced by
                                    // the job path or the lookup path below.
                                    orderItem = FindMaterialOrderItem(item.MaterialOrderItemId, item, dc);
                                    qty = rebatable.Qty;
                                    itemUnitPrice = rebatable.UnitPrice;
                                }
                            }
                            else
                            {
                                // Runs when an order item was already loaded or the job has no
                                // items. It takes qty and unit price from the first live job item
                                // matching the requested product and unit and the job's outlet;
                                // when nothing matches, both stay null.
                                var priceValues = material_job.MaterialJobItems.Where(x => !x.Deleted &&
                                                                                x.ProductId == item.PriceLookupParams.ProductId &&
                                                                                x.UnitId == item.PriceLookupParams.UnitId &&
                                                                                x.MaterialJob.OutletId == item.PriceLookupParams.OutletId)
                                                                    .Select(x => new { x.Qty, x.UnitPrice })
                                                                    .FirstOrDefault();
                                if (priceValues != null)
                                {
                                    qty = priceValues.Qty;
                                    itemUnitPrice = priceValues.UnitPrice;
                                }
                            }
                        }
                    }

                    // Order path. It is used when an order item exists and either no specific job
                    // item was named or orderLookup forces it. Prices start from what was stored
                    // on the order item and can be replaced by a banded price.
                    if ((orderItem != null && jobItem == null) || (orderItem != null && orderLookup))
                    {
                        outputItem.PriceId = orderItem.PriceId;
                        outputItem.ProductId = orderItem.ProductId;
                        outputItem.ProductCode = orderItem.Product?.Code ?? "";
                        // Missing haulage codes fall back to 'U' and a missing haulage cost to 0.
                        // Later code compares these codes only against 'L'.
                        outputItem.HaulageSellUnitCode = orderItem.HaulierSellCode ?? 'U';
                        outputItem.HaulageCostUnitCode = orderItem.HaulierCostCode ?? 'U';
                        outputItem.HaulageCostUnitPrice = orderItem.HaulierUnitCost ?? 0;
                        outputItem.ProductPriceBuyOrSell = Convert.ToString(orderItem.ProductPriceBuyOrSell);

                        // Resolves the rate from the order item's tax code on the lookup date, or
                        // on the current time when no date was given. A null result leaves taxRate
                        // null for the product-based fallback further down.
                        taxRate = FinanceHelper.GetTaxRate(orderItem.TaxCodeId, null, item.PriceLookupParams.Date ?? DateTime.Now, orderItem.OutletId, dc);

                        //check for banding
                        //For material orders, material job item Id should be stored as reference key for banding values
                        bool priceBandingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc));
                        decimal? orderPrice = null;

                        // Prepaid jobs skip banding and keep the price stored on the order item.
                        if (priceBandingEnabled && !prePayDetected)
                        {
                            //there is banding. Check if there is any cumulative banding if so then lets check for the banding on the product price
                            int? bandingPeriodId = dc.PriceBandings.Where(x => x.Deleted == false && x.MaterialOrderItemId == orderItem.Id).Select(x => x.BandingPeriodId).FirstOrDefault();

                            // Quantity-driven bands receive the requested quantity and pass the
                            // stored price as both account and cash base. The order's CashSale
                            // flag then picks which band output applies, and the full banding data
                            // is returned on the output item.
                            if (bandingPeriodId == CumulativeBandsPeriodId || bandingPeriodId == FixedBandsPeriodId)
                            {
                                PriceHelper.PriceBandingData cumulativeBands = null;
                                if (bandingPeriodId == CumulativeBandsPeriodId)
                                {
                                    cumulativeBands = PriceHelper.GetCumulativeBandsQuantityProductPrice(PriceBandingType.MaterialOrderItem, orderItem.Id, matproductQty, orderItem.ProductPrice, orderItem.ProductPrice, item.PriceBandingLogIds, "material order price lookup", dc);
                                }
                                else if (bandingPeriodId == FixedBandsPeriodId)
                                {
                                    cumulativeBands = PriceHelper.GetFixedBandsQuantityProductPrice(PriceBandingType.MaterialOrderItem, orderItem.Id, matproductQty, orderItem.ProductPrice, orderItem.ProductPrice, item.PriceBandingLogIds, "material order price lookup", dc);
                                }
                                orderPrice = orderItem.MaterialOrder.CashSale ? cumulativeBands.CashProductPrice : cumulativeBands.AccountProductPrice;
                                outputItem.CumulativePriceBandingData = cumulativeBands;
                            }
                            else
                            {
                                //fixed price band
                                PriceHelper.ProductPrice prodPrice = GetProductBandPriceRef(orderItem.Id, orderItem.PriceId, orderItem.MaterialOrder.CashSale, orderItem.ProductPrice, item.PriceLookupParams.Date, dc);
                                if (prodPrice != null)
                                {
                                    orderPrice = prodPrice.Price;
                                    if (orderPrice != null)
                                    {
                                        outputItem.PriceBandingId = prodPrice.PriceBandingId;
                                    }
                                }
                            }
                        }
                        // Banding off, prepaid, or no band value: the line falls back to the
                        // product price stored on the order item.
                        if (!orderPrice.HasValue)
                        {
                            //no price banding so just use the original price when the order was placed
                            orderPrice = orderItem.ProductPrice;
                        }

                        // A flat-rate price with no live bands holds a whole-line total, so
                        // CheckFlatRate divides it by the quantity. Example: a flat 300 for
                        // quantity 12 gives 25.00 per unit. Haulage is divided the same way unless
                        // its code is 'L', in which case the whole amount is kept.
                        if (orderItem.PriceId != null && orderItem.Price.FlatRate && !orderItem.PriceBandings.Where(x => !x.Deleted).Any())
                        {
                            // A product price supplied by the caller is kept; only a missing one
                            // is filled from the order.
                            if (item.ProductPrice == null)
                            {
                                item.ProductPrice = CheckFlatRate(orderPrice, (decimal)matproductQty, true);
                            }

                            if (outputItem.HaulageSellUnitCode != 'L')
                            {
                                outputItem.HaulageSellUnitPrice = CheckFlatRate(orderItem.HaulierUnitSell, (decimal)matproductQty, true) ?? 0;
                            }
                            else
                            {
                                outputItem.HaulageSellUnitPrice = orderItem.HaulierUnitSell ?? 0;
                            }

                            //recalculate unit price via rebate matrix
                            if (item.UnitPrice == null)
                            {
                                // PriceHelper.GetMaterialUnitPrice combines the buy/sell flag, the
                                // per-unit product price, the haulage price and the haulage code
                                // into the unit price. The method does this only when the caller
                                // left UnitPrice empty.
                                item.UnitPrice = PriceHelper.GetMaterialUnitPrice(outputItem.ProductPriceBuyOrSell, item.ProductPrice ?? 0, outputItem.HaulageSellUnitPrice, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                            }
                        }
                        else
                        {
                            if (item.ProductPrice == null)
                            {
                                item.ProductPrice = orderPrice;
                            }

                            // The unit price is recomputed when it is missing or when banding
                            // moved the price away from the stored one, so a caller's unit price
                            // does not survive a banding change. On this branch haulage is passed
                            // undivided.
                            if (item.UnitPrice == null || (orderItem.ProductPrice != orderPrice))
                            {
                                item.UnitPrice = PriceHelper.GetMaterialUnitPrice(outputItem.ProductPriceBuyOrSell, orderPrice ?? 0, orderItem.HaulierUnitSell ?? 0, orderItem.HaulierSellCode.ToDefaultedString(), purchasingApplicable);
                            }

                            outputItem.HaulageSellUnitPrice = orderItem.HaulierUnitSell ?? 0;
                        }
                    }
                    else if (jobItem != null)
                    {
                        // Job path. The named job item overrides any qty and unit price borrowed
                        // earlier and supplies the product, tax code, haulage details and price
                        // id.
                        qty = jobItem.Qty;
                        itemUnitPrice = jobItem.UnitPrice;

                        outputItem.ProductId = jobItem.ProductId;
                        outputItem.ProductCode = jobItem.Product?.Code ?? "";
                        outputItem.ProductPriceBuyOrSell = Convert.ToString(jobItem.ProductPriceBuyOrSell);

                        // The job item's own tax code wins; otherwise the product's tax code is
                        // used. With neither, taxRate stays null.
                        if (jobItem.TaxCodeId != null)
                        {
                            taxRate = FinanceHelper.GetTaxRate(jobItem.TaxCodeId, null, item.PriceLookupParams.Date ?? DateTime.Now, jobItem.MaterialJob.OutletId, dc);
                        }
                        else if (jobItem.ProductId != null && jobItem.Product.TaxCodeId != null)
                        {
                            taxRate = FinanceHelper.GetTaxRate(jobItem.Product.TaxCodeId, null, item.PriceLookupParams.Date ?? DateTime.Now, jobItem.MaterialJob.OutletId, dc);
                        }

                        // As on the order path, prices supplied by the caller are left unchanged
                        // and only missing ones are filled from the job item.
                        if (item.ProductPrice == null)
                        {
                            item.ProductPrice = jobItem.ProductPrice;
                        }

                        if (item.UnitPrice == null)
                        {
                            item.UnitPrice = jobItem.UnitPrice;
                        }

                        outputItem.HaulageSellUnitPrice = jobItem.HaulierSellUnitPrice ?? 0;
                        outputItem.HaulageSellUnitCode = jobItem.HaulierSellCode ?? 'U';
                        outputItem.HaulageCostUnitPrice = jobItem.HaulageCostUnitCost ?? 0;
                        outputItem.HaulageCostUnitCode = jobItem.HaulageCostUnitCode.ToDefaultedChar('U');
                        outputItem.PriceId = jobItem.PriceId;
                    }
                    // Records the unit price before any lookup or min/max adjustment. The lookup
                    // branch overwrites it with the unconverted cash or account price.
                    outputItem.OriginalUnitPrice = item.UnitPrice;

                    // Lookup path. It runs whenever the product price is still unknown: no order
                    // or job item matched, their stored price was null, and the caller gave none.
                    // Up to six GetProductPrice calls widen the search and stop at the first
                    // result with a non-zero Id.
                    if (item.ProductPrice == null)
                    {
                        // The same PriceHelper instance serves all the lookup attempts below.
                        PriceHelper calc = new PriceHelper();
                        PriceHelper.ProductPriceArguments prodArgs = null;

                        //No order or job item found. Use the Lookup functionality to find the price

                        prodArgs = new PriceHelper.ProductPriceArguments()
                        {
                            ProductId = item.PriceLookupParams.ProductId,
                            UnitId = item.PriceLookupParams.UnitId,
                            WasteTypeId = item.PriceLookupParams.WasteTypeId,
                            AddressId = item.PriceLookupParams.AddressId,
                            AccountId = null,
                            OutletId = item.PriceLookupParams.OutletId,
                            ZoneId = item.PriceLookupParams.ZoneId,
                            PriceGroupId = item.PriceLookupParams.PriceGroupId,
                            IsSupplierId = item.PriceLookupParams.SupplierId,
                            ContainerId = item.PriceLookupParams.ContainerId,
                            CheckOnlyAccAddValues = true,
                            JobDate = item.PriceLookupParams.Date,
                            JobQuantity = qty.HasValue ? qty : matproductQty,
                            PriceBandingLogIds = item.PriceBandingLogIds
                        };
                        PriceHelper.PriceResult result = calc.GetProductPrice(prodArgs, dc);
                        // A null result and an Id of 0 are both treated as not found.
                        if (result == null || result.Id == 0)
                        {
                            // Second attempt: a supplier price keyed on the account instead of the
                            // address.
                            prodArgs = new PriceHelper.ProductPriceArguments()
                            {
                                ProductId = item.PriceLookupParams.ProductId,
                                UnitId = item.PriceLookupParams.UnitId,
                                WasteTypeId = item.PriceLookupParams.WasteTypeId,
                                AddressId = null,
                                AccountId = item.PriceLookupParams.AccountId,
                                OutletId = item.PriceLookupParams.OutletId,
                                ZoneId = item.PriceLookupParams.ZoneId,
                                PriceGroupId = item.PriceLookupParams.PriceGroupId,
                                IsSupplierId = item.PriceLookupParams.SupplierId,
                                ContainerId = item.PriceLookupParams.ContainerId,
                                CheckOnlyAccAddValues = true,
                                JobDate = item.PriceLookupParams.Date,
                                JobQuantity = qty.HasValue ? qty : matproductQty,
                                PriceBandingLogIds = item.PriceBandingLogIds
                            };
                            result = calc.GetProductPrice(prodArgs, dc);
                            if (result == null || result.Id == 0)
                            {
                                // Third attempt: a supplier price with neither account nor
                                // address. CheckOnlyAccAddValues is false here, so general prices
                                // qualify.
                                prodArgs = new PriceHelper.ProductPriceArguments()
                                {
                                    ProductId = item.PriceLookupParams.ProductId,
                                    UnitId = item.PriceLookupParams.UnitId,
                                    WasteTypeId = item.PriceLookupParams.WasteTypeId,
                                    AddressId = null,
                                    AccountId = null,
                                    OutletId = item.PriceLookupParams.OutletId,
                                    ZoneId = item.PriceLookupParams.ZoneId,
                                    PriceGroupId = item.PriceLookupParams.PriceGroupId,
                                    IsSupplierId = item.PriceLookupParams.SupplierId,
                                    ContainerId = item.PriceLookupParams.ContainerId,
                                    CheckOnlyAccAddValues = false,
                                    JobDate = item.PriceLookupParams.Date,
                                    JobQuantity = qty.HasValue ? qty : matproductQty,
                                    PriceBandingLogIds = item.PriceBandingLogIds
                                };

                                result = calc.GetProductPrice(prodArgs, dc);
                            }
                        }

                        // When all supplier-specific attempts fail, the same three steps repeat
                        // with IsSupplierId null. Example: no supplier price exists but an account
                        // price does, so the fifth call returns it.
                        if (result == null || result.Id == 0)
                        {
                            prodArgs = new PriceHelper.ProductPriceArguments()
                            {
                                ProductId = item.PriceLookupParams.ProductId,
                                UnitId = item.PriceLookupParams.UnitId,
                                WasteTypeId = item.PriceLookupParams.WasteTypeId,
                                AddressId = item.PriceLookupParams.AddressId,
                                AccountId = null,
                                OutletId = item.PriceLookupParams.OutletId,
                                ZoneId = item.PriceLookupParams.ZoneId,
                                PriceGroupId = item.PriceLookupParams.PriceGroupId,
                                IsSupplierId = null,
                                ContainerId = item.PriceLookupParams.ContainerId,
                                CheckOnlyAccAddValues = true,
                                JobDate = item.PriceLookupParams.Date,
                                JobQuantity = qty.HasValue ? qty : matproductQty,
                                PriceBandingLogIds = item.PriceBandingLogIds
                            };
                            result = calc.GetProductPrice(prodArgs, dc);
                            if (result == null || result.Id == 0)
                            {
                                prodArgs = new PriceHelper.ProductPriceArguments()
                                {
                                    ProductId = item.PriceLookupParams.ProductId,
                                    UnitId = item.PriceLookupParams.UnitId,
                                    WasteTypeId = item.PriceLookupParams.WasteTypeId,
                                    AddressId = null,
                                    AccountId = item.PriceLookupParams.AccountId,
                                    OutletId = item.PriceLookupParams.OutletId,
                                    ZoneId = item.PriceLookupParams.ZoneId,
                                    PriceGroupId = item.PriceLookupParams.PriceGroupId,
                                    IsSupplierId = null,
                                    ContainerId = item.PriceLookupParams.ContainerId,
                                    CheckOnlyAccAddValues = true,
                                    JobDate = item.PriceLookupParams.Date,
                                    JobQuantity = qty.HasValue ? qty : matproductQty,
                                    PriceBandingLogIds = item.PriceBandingLogIds
                                };
                                result = calc.GetProductPrice(prodArgs, dc);
                                if (result == null || result.Id == 0)
                                {
                                    prodArgs = new PriceHelper.ProductPriceArguments()
                                    {
                                        ProductId = item.PriceLookupParams.ProductId,
                                        UnitId = item.PriceLookupParams.UnitId,
                                        WasteTypeId = item.PriceLookupParams.WasteTypeId,
                                        AddressId = null,
                                        AccountId = null,
                                        OutletId = item.PriceLookupParams.OutletId,
                                        ZoneId = item.PriceLookupParams.ZoneId,
                                        PriceGroupId = item.PriceLookupParams.PriceGroupId,
                                        IsSupplierId = null,
                                        ContainerId = item.PriceLookupParams.ContainerId,
                                        CheckOnlyAccAddValues = false,
                                        JobDate = item.PriceLookupParams.Date,
                                        JobQuantity = qty.HasValue ? qty : matproductQty,
                                        PriceBandingLogIds = item.PriceBandingLogIds
                                    };
                                    result = calc.GetProductPrice(prodArgs, dc);
                                }
                            }
                        }

                        //Calculate tax on price
                        decimal? priceCashOrAccount = null;
                        if (result != null)
                        {
                            // Tax in this block applies only to prices that are not buy prices
                            // ('B') and are not tax-inclusive. Other results leave Tax at 0 here.
                            if (result.BuyOrSell != "B")
                            {
                                if (!result.InclusiveOfTax)
                                {
                                    // On the order path, tax is the rate times qty, where qty is
                                    // the job quantity borrowed earlier. Tax stays 0 when no job
                                    // quantity was found.
                                    if (orderItem != null && jobItem == null)
                                    {
                                        if (orderItem.Product != null && orderItem.Product.TaxCode != null)
                                        {
                                            if (!taxRate.HasValue)
                                            {
                                                taxRate = FinanceHelper.GetTaxRate(null, orderItem.Product.TaxCode.Code, DateTime.Now, item.PriceLookupParams.OutletId, dc);
                                            }
                                            if (taxRate.HasValue && qty.HasValue)
                                            {
                                                outputItem.Tax = (taxRate * qty);
                                            }
                                        }
                                    }
                                    else if (jobItem != null)
                                    {
                                        // On the job path, the rate is always re-read from the
                                        // product's tax code at the current date, replacing any
                                        // rate resolved earlier from the job item's own code.
                                        if (jobItem.Product != null && jobItem.Product.TaxCode != null)
                                        {
                                            taxRate = FinanceHelper.GetTaxRate(null, jobItem.Product.TaxCode.Code, DateTime.Now, item.PriceLookupParams.OutletId, dc);

                                            if (taxRate.HasValue && jobItem.Qty.HasValue)
                                            {
                                                outputItem.Tax = (taxRate * jobItem.Qty);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Pure lookups are taxed only when the
                                        // wbapplytaxtoexternal setting is on and the product has a
                                        // tax code.
                                        if (item.PriceLookupParams.ProductId != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbapplytaxtoexternal", dc)))
                                        {
                                            Product prod = dc.Products.Where(x => x.Id == item.PriceLookupParams.ProductId).FirstOrDefault();
                                            if (prod != null && prod.TaxCode != null)
                                            {
                                                taxRate = FinanceHelper.GetTaxRate(null, prod.TaxCode.Code, DateTime.Now, item.PriceLookupParams.OutletId, dc);

                                                if (taxRate.HasValue && matproductQty.HasValue)
                                                {
                                                    outputItem.Tax = (taxRate * matproductQty);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Sets the quantity used for flat-rate division. It prefers the stored
                            // job qty, then the job item's qty (0 when null), then the requested
                            // quantity.
                            matproductQty = qty ?? (jobItem != null ? jobItem.Qty.GetValueOrDefault() : (item?.Quantity ?? 0));
                            // Captured before the fabricated conversion below, so
                            // OriginalUnitPrice and the haulage calculation see the unconverted
                            // price.
                            priceCashOrAccount = item.CashSale ? result.PriceCash ?? 0 : result.PriceAccount ?? 0;

                            //if product is fabricated
                            if (item.PriceLookupParams.ProductId != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("material_applypriceconversionforfabricated", dc)) && ProductHelper.IsProductFabricated((int)item.PriceLookupParams.ProductId, dc))
                            {
                                decimal conversion = ProductHelper.GetProductConversionFromId((int)item.PriceLookupParams.ProductId, dc);
                                if (conversion > 0)
                                {
                                    if (result.PriceCash != null && result.PriceCash > 0)
                                    {
                                        result.PriceCash = result.PriceCash * conversion;
                                    }
                                    if (result.PriceAccount != null && result.PriceAccount > 0)
                                    {
                                        result.PriceAccount = result.PriceAccount * conversion;
                                    }
                                }
                            }

                            // The input's CashSale picks the cash or account price, and a
                            // flat-rate result is divided by matproductQty. A null price becomes 0
                            // here, so ProductPrice is never null once a result exists.
                            item.ProductPrice = CheckFlatRate(item.CashSale ? result.PriceCash ?? 0 : result.PriceAccount ?? 0, matproductQty.GetValueOrDefault(), result.FlatRate);
                            outputItem.ProductPriceBuyOrSell = Convert.ToString(result.BuyOrSell);
                            outputItem.PriceId = result.Id;
                            outputItem.ProductId = item.PriceLookupParams.ProductId;
                            outputItem.PriceBandingId = result.PriceBandingId;
                            outputItem.MinPrice = result.MinPrice;
                            outputItem.MaxPrice = result.MaxPrice;
                            outputItem.OriginalUnitPrice = priceCashOrAccount;
                            outputItem.CustomerOrderNo = result.CustomerOrderNo;
                            outputItem.CumulativePriceBandingData = result.PriceBandingData;
                        }

                        // Applies the lookup result's minimum total. The method compares price ×
                        // quantity (the job qty when prepaid) with the limit and, when below it,
                        // sets the price to limit ÷ quantity. Example: 2.00 × 10 = 20 is below a
                        // minimum of 50, so the price becomes 5.00. A zero quantity skips the
                        // check and avoids dividing by zero.
                        decimal prcMinCheck = prePayDetected ? qty ?? 0 : item.Quantity;
                        if (result != null && result.MinPrice.HasValue && prcMinCheck > 0)
                        {
                            decimal? totalPrice = item.ProductPrice * (prcMinCheck);
                            if (totalPrice < result.MinPrice)
                            {
                                var newItemPrice = result.MinPrice / (prcMinCheck);
                                item.ProductPrice = newItemPrice;
                                outputItem.MinMaxPriceAdjusted = true;
                                outputItem.MinMaxPriceAdjustedText = "Product price adjusted to match the Price lookup minimum total of " + $"{result.MinPrice:C}";
                            }
                        }
                        // The maximum is checked after the minimum against the possibly adjusted
                        // price, so when both limits trigger, the maximum is the one applied.
                        decimal prcMaxCheck = prePayDetected ? qty ?? 0 : item.Quantity;
                        if (result != null && result.MaxPrice.HasValue && prcMaxCheck > 0)
                        {
                            decimal? totalPrice = (item.ProductPrice) * (prcMaxCheck);
                            if (totalPrice > result.MaxPrice)
                            {
                                var newItemPrice = result.MaxPrice / (prcMaxCheck);
                                item.ProductPrice = newItemPrice;
                                outputItem.MinMaxPriceAdjusted = true;
                                outputItem.MinMaxPriceAdjustedText = "Product price adjusted to match the Price lookup maximum total of " + $"{result.MaxPrice:C}";
                            }
                        }

                        // For lookup-priced lines that have an order item, haulage sell comes from
                        // the stored order values. It is divided per unit only when the lookup
                        // result is flat rate and the code is not 'L'. The unit price uses the
                        // input's ProductPriceBuyOrSell and the undivided stored haulage.
                        if (orderItem != null && jobItem == null)
                        {
                            outputItem.HaulageSellUnitCode = orderItem.HaulierSellCode ?? 'U';
                            outputItem.HaulageSellUnitPrice = orderItem.HaulierUnitSell ?? 0;

                            if (outputItem.HaulageSellUnitCode != 'L')
                            {
                                outputItem.HaulageSellUnitPrice = CheckFlatRate(outputItem.HaulageSellUnitPrice, (decimal)matproductQty, result != null && result.FlatRate) ?? 0;
                            }

                            item.UnitPrice = PriceHelper.GetMaterialUnitPrice(item.ProductPriceBuyOrSell, item.ProductPrice ?? 0, orderItem.HaulierUnitSell ?? 0, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                        }
                        else if (jobItem != null)
                        {
                            // Same treatment for a job item, using the job item's haulage sell
                            // price and code.
                            outputItem.HaulageSellUnitCode = jobItem.HaulierSellCode ?? 'U';
                            outputItem.HaulageSellUnitPrice = jobItem.HaulierSellUnitPrice ?? 0;

                            if (outputItem.HaulageSellUnitCode != 'L')
                            {
                                outputItem.HaulageSellUnitPrice = CheckFlatRate(outputItem.HaulageSellUnitPrice, (decimal)matproductQty, result != null && result.FlatRate) ?? 0;
                            }

                            item.UnitPrice = PriceHelper.GetMaterialUnitPrice(item.ProductPriceBuyOrSell, item.ProductPrice ?? 0, jobItem.HaulierSellUnitPrice ?? 0, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                        }
                        else
                        {
                            // Pure lookups price haulage through HaulageHelper only when a product
                            // price exists and a supplier is found by id or code. That supplier's
                            // code must contain neither "own" nor "collected" (case-insensitive),
                            // and it must not be internal. In every other case
                            // calculateHaulageOnProduct produces a unit price with no haulage.
                            bool calculateHaulageOnProduct = false;
                            if (item.PriceLookupParams.ProductId != null && item.ProductPrice != null)
                            {
                                Supplier supplier = null;
                                if (item.PriceLookupParams.HaulierId != null)
                                {
                                    supplier = SupplierHelper.GetSupplierFromId((int)item.PriceLookupParams.HaulierId, dc);
                                }
                                if (supplier == null && !string.IsNullOrWhiteSpace(item.PriceLookupParams.HaulierCode))
                                {
                                    supplier = SupplierHelper.GetSupplierFromCode(item.PriceLookupParams.HaulierCode, dc);
                                }
                                if (supplier != null && !supplier.Code.ToLower().Contains("own") && !supplier.Code.ToLower().Contains("collected") && !supplier.Internal)
                                {
                                    // Uses a fixed load size of 20 and the requested quantity, and
                                    // the cash or account price captured before conversion.
                                    // Buy/sell codes, unit code and vehicle type are not passed.
                                    HaulageHelper.HaulagePriceResult haulageResult = HaulageHelper.CalculateHaulageSellPrice(
                                        result,
                                        item.PriceLookupParams.AddressId,
                                        (int)item.PriceLookupParams.ProductId,
                                        item.PriceLookupParams.OutletId,
                                        item.PriceLookupParams.ZoneId,
                                        item.PriceLookupParams.HaulierId,
                                        20,
                                        item.Quantity,
                                        priceCashOrAccount ?? 0,
                                        null,
                                        null,
                                        "",
                                        "",
                                        dc
                                    );

                                    if (haulageResult != null)
                                    {
                                        // An 'L' haulage code keeps the whole haulage amount. Any
                                        // other code divides a flat-rate haulage by the quantity,
                                        // and the same divided figure is used for both the stored
                                        // price and the unit price.
                                        if (outputItem.HaulageSellUnitCode == 'L')
                                        {
                                            outputItem.HaulageSellUnitPrice = haulageResult.HaulageSell ?? 0;
                                            item.UnitPrice = PriceHelper.GetMaterialUnitPrice(item.ProductPriceBuyOrSell, item.ProductPrice ?? 0, haulageResult.HaulageSell ?? 0, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                                        }
                                        else
                                        {
                                            outputItem.HaulageSellUnitPrice = CheckFlatRate(haulageResult.HaulageSell, (decimal)matproductQty, result.FlatRate) ?? 0;
                                            item.UnitPrice = PriceHelper.GetMaterialUnitPrice(item.ProductPriceBuyOrSell, item.ProductPrice ?? 0, CheckFlatRate(haulageResult.HaulageSell, (decimal)matproductQty, result.FlatRate) ?? 0, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                                        }

                                        // The haulage cost is filled for these lines only when
                                        // wbapplyhaulagecosttoexternaljobs is on; otherwise it
                                        // stays at 0.
                                        bool costHaulageData = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbapplyhaulagecosttoexternaljobs", dc));
                                        if (costHaulageData)
                                        {
                                            if (outputItem.HaulageCostUnitCode == 'L')
                                            {
                                                outputItem.HaulageCostUnitPrice = haulageResult.HaulageBuy ?? 0;
                                            }
                                            else
                                            {
                                                outputItem.HaulageCostUnitPrice = CheckFlatRate(haulageResult.HaulageBuy, (decimal)matproductQty, result.FlatRate) ?? 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        calculateHaulageOnProduct = true;
                                    }
                                }
                                else
                                {
                                    calculateHaulageOnProduct = true;
                                }
                            }
                            else
                            {
                                calculateHaulageOnProduct = true;
                            }
                            if (calculateHaulageOnProduct)
                            {
                                item.UnitPrice = PriceHelper.GetMaterialUnitPrice(outputItem.ProductPriceBuyOrSell, item.ProductPrice ?? 0, 0, "", purchasingApplicable);
                            }
                        }
                    }

                    //Calculate the vat on subtotal
                    if ((outputItem.ProductPriceBuyOrSell != "B" && ((outputItem.PriceId != null && PriceHelper.GetInclusiveOfTax((int)outputItem.PriceId, dc) == false) || (outputItem.PriceId == null && outputItem.ProductId != null && ProductHelper.GetInclusiveOfTax((int)outputItem.ProductId, dc) == false))))
                    {
                        if (taxRate == null)
                        {
                            // Fallback when no rate was resolved yet: the rate comes from the
                            // output product's tax code on the lookup date.
                            Product product = dc.Products.Where(x => x.Id == outputItem.ProductId).FirstOrDefault();
                            if (product != null && product.TaxCodeId != null)
                            {
                                taxRate = FinanceHelper.GetTaxRate(product.TaxCodeId, null, item.PriceLookupParams.Date ?? DateTime.Now, item.PriceLookupParams.OutletId, dc);
                            }
                        }
                        if (taxRate.HasValue)
                        {
                            // The rate is a per-unit amount multiplied by quantity. Example: rate
                            // 2.00 and quantity 8 give 16.00; a prepaid job with a null qty gives
                            // 0.
                            outputItem.Tax = prePayDetected ? ((taxRate ?? 0) * (qty ?? 0)) : ((taxRate ?? 0) * item.Quantity);
                        }
                    }

                    //Calculate the price adjustment at line level
                    Price price = null;
                    // Second min/max pass, which takes its limits from the order item first and
                    // then from its price record. Unlike the lookup pass, it also recomputes
                    // UnitPrice from the adjusted price.
                    decimal? haulierUnitSell = null;
                    decimal? minAmount = null;
                    decimal? maxAmount = null;

                    if (orderItem != null && jobItem == null)
                    {
                        price = orderItem.Price;
                        haulierUnitSell = orderItem.HaulierUnitSell;

                        //price adjustments to process
                        minAmount = orderItem.MinPrice ?? price?.MinPrice;   //check the min order price first before looking at the price
                        maxAmount = orderItem.MaxPrice ?? price?.MaxPrice;

                    }
                    else if (jobItem != null)
                    {

                        price = jobItem.Price;
                        haulierUnitSell = jobItem.HaulierSellUnitPrice;

                        //price adjustments to process.  
                        minAmount = orderItem?.MinPrice ?? price?.MinPrice;

                        maxAmount = orderItem?.MaxPrice ?? price?.MaxPrice;
                    }

                    // Skipped entirely when there is no Price record. Prepaid jobs take part only
                    // when the job is flagged as min/max adjusted, and they then use the job qty.
                    if (price != null && (!prePayDetected || minMaxPriceAdjusted))
                    {
                        //only apply the min and max price levels if there are no prepayments on the job or get the pre-adjusted price

                        decimal prcMinCheckVal = prePayDetected ? qty ?? 0 : item.Quantity;
                        if (minAmount.HasValue && prcMinCheckVal > 0)
                        {
                            decimal? totalPrice = (item.ProductPrice) * (prcMinCheckVal);
                            if (totalPrice < minAmount)
                            {
                                // Example: minimum 50 with quantity 10 sets the price to 5.00, and
                                // the unit price is rebuilt from 5.00 plus the stored haulage
                                // sell.
                                var newItemPrice = minAmount / prcMinCheckVal;
                                item.ProductPrice = newItemPrice;
                                item.UnitPrice = PriceHelper.GetMaterialUnitPrice(price.BuyOrSell.ToDefaultedString(), newItemPrice ?? 0, haulierUnitSell ?? 0, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                                outputItem.MinMaxPriceAdjusted = true;
                                outputItem.MinMaxPriceAdjustedText = "Product price adjusted to match the Price lookup minimum total of " + $"{price.MinPrice:C}";
                            }
                        }

                        // Uses the same quantity rule as the minimum check, so a zero quantity
                        // skips the maximum as well.
                        prcMinCheckVal = prePayDetected ? qty ?? 0 : item.Quantity;
                        if (maxAmount.HasValue && prcMinCheckVal > 0)
                        {
                            decimal? totalPrice = (item.ProductPrice) * (prcMinCheckVal);
                            if (totalPrice > maxAmount)
                            {
                                var newItemPrice = maxAmount / prcMinCheckVal;
                                item.ProductPrice = newItemPrice;
                                item.UnitPrice = PriceHelper.GetMaterialUnitPrice(Convert.ToString(price.BuyOrSell), newItemPrice ?? 0, haulierUnitSell ?? 0, outputItem.HaulageSellUnitCode.ToDefaultedString(), purchasingApplicable);
                                outputItem.MinMaxPriceAdjusted = true;
                                outputItem.MinMaxPriceAdjustedText = "Product price adjusted to match the Price lookup maximum total of " + $"{price.MaxPrice:C}";
                            }

                        }
                    }

                    //Calculate the Subtotal at line level
                    outputItem.ProductPrice = item.ProductPrice ?? 0;
                    // Prepaid Net is job qty × stored job unit price, or × the computed unit price
                    // when _materials_prepaymentusewbunitprice is on. UnitPrice is then Net ÷
                    // requested quantity. Example: 10 × 6.00 = 60 for a requested quantity of 12
                    // gives 5.00. A zero requested quantity throws here and ends the call through
                    // the outer catch.
                    if (prePayDetected)
                    {
                        //This is a prepaid job calculate the net based on  unit price if the setting is off
                        if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("_materials_prepaymentusewbunitprice", dc)))
                        {
                            outputItem.Net = itemUnitPrice * qty;
                        }
                        else
                        {
                            //calculate the net based on the product price
                            outputItem.Net = (item.UnitPrice ?? 0) * qty;
                        }
                        outputItem.UnitPrice = (outputItem.Net ?? 0) / item.Quantity;

                        if (purchasingApplicable && outputItem.ProductPriceBuyOrSell == "B")
                        {
                            outputItem.ProductPrice = outputItem.ProductPrice;
                        }
                        else
                        {
                            // Backs the product price out of the prepaid unit price by removing
                            // per-unit haulage. Example: unit 5.00 with haulage 1.00 under code
                            // 'U' gives 4.00; 'L' haulage is not subtracted.
                            outputItem.ProductPrice = outputItem.UnitPrice - (outputItem.HaulageSellUnitCode != 'L' ? outputItem.HaulageSellUnitPrice : 0);
                        }

                        //Net gross calculation using tax and vat extracted from old wbi
                        outputItem.Net = outputItem.Net + (outputItem.Tax ?? 0);

                        // 'L' haulage is added once as a whole amount on top of the prepaid net
                        // plus tax.
                        if (outputItem.HaulageSellUnitCode == 'L')
                        {
                            outputItem.Net = outputItem.Net + outputItem.HaulageSellUnitPrice;
                        }
                    }
                    else
                    {
                        // Non-prepaid Net is unit price × requested quantity plus tax. With 'L'
                        // haulage, the whole amount is charged once per started LoadSize block.
                        // Example: quantity 45, LoadSize 20 and haulage 30 give ceiling(2.25) = 3
                        // blocks, so 90. A quantity at or below LoadSize, or no LoadSize, charges
                        // it once.
                        if (outputItem.HaulageSellUnitCode == 'L')
                        {
                            decimal hauageSellUnitPrice = outputItem.HaulageSellUnitPrice;
                            if (item.Quantity != 0 && !item.LoadSize.IsNullOrZero() && item.Quantity > (decimal)(item.LoadSize ?? 0))
                            {
                                hauageSellUnitPrice = hauageSellUnitPrice * Math.Ceiling(item.Quantity / (decimal)(item.LoadSize ?? 0));
                            }
                            outputItem.Net = (item.UnitPrice ?? 0) * item.Quantity + hauageSellUnitPrice + (outputItem.Tax ?? 0);
                        }
                        else
                        {
                            outputItem.Net = ((item.UnitPrice ?? 0) * item.Quantity) + (outputItem.Tax ?? 0);
                        }

                        outputItem.UnitPrice = item.UnitPrice ?? 0;
                    }

                    string outputCode = "";

                    //Get vat  from order item
                    if (orderItem != null && jobItem == null)
                    {
                        // Takes the order item's own VAT code first. When that is empty,
                        // VatCodeExemptChecker decides from the order's address and the product.
                        outputCode = orderItem.VatCodeId != null ? orderItem.VATCode.Code : "";

                        if (string.IsNullOrEmpty(outputCode))
                        {
                            outputCode = VATCodeHelper.VatCodeExemptChecker(orderItem.MaterialOrder.Address, orderItem.Product, null);
                        }
                    }
                    //Get vat from jobItem
                    else if (jobItem != null)
                    {
                        // On the job path, the VAT code comes from the job item's linked order
                        // item; failing that, it is decided from the job's order address and the
                        // product.
                        outputCode = jobItem.MaterialOrderItemId != null ? (jobItem.MaterialOrderItem.VatCodeId != null ? jobItem.MaterialOrderItem.VATCode.Code : "") : "";

                        if (string.IsNullOrEmpty(outputCode))
                        {
                            outputCode = VATCodeHelper.VatCodeExemptChecker(jobItem.MaterialJob.MaterialOrder.Address, jobItem.Product, null);
                        }
                    }
                    //Get lookup product and address propety
                    else
                    {
                        // Pure lookups load the address and product by id, either of which may be
                        // null, and let VatCodeExemptChecker decide.
                        Address address = item.PriceLookupParams.AddressId != null ? AddressHelper.GetAddressFromAddressId((int)item.PriceLookupParams.AddressId, dc) : null;
                        Product product = item.PriceLookupParams.ProductId != null ? ProductHelper.GetProductFromId((int)item.PriceLookupParams.ProductId, dc) : null;
                        outputCode = VATCodeHelper.VatCodeExemptChecker(address, product, null);
                    }

                    // Net is rounded to 2 places, half away from zero, before VAT, so VAT is
                    // computed on the rounded figure and the totals add rounded values.
                    outputItem.Net = Math.Round(outputItem.Net ?? 0, 2, MidpointRounding.AwayFromZero);

                    // Example: Net 120.00 and VatRate 20 give 120 ÷ 100 × 20 = 24.00. An empty
                    // code or a zero rate leaves Vat null, which adds 0 to the totals.
                    if (!string.IsNullOrEmpty(outputCode))
                    {
                        //Calculate the vat on subtotal
                        outputItem.VatRate = FinanceHelper.GetVatRate(null, outputCode, DateTime.Now.Date, dc);

                        if (outputItem.VatRate > 0)
                        {
                            outputItem.Vat = Math.Round(Convert.ToDecimal(((outputItem.Net / vatRateBase) * outputItem.VatRate)), 2, MidpointRounding.AwayFromZero);
                        }
                    }
                    priceOutput.PriceItems.Add(outputItem);
                    priceOutput.Net += outputItem.Net ?? 0;
                    priceOutput.Vat += outputItem.Vat ?? 0;
                    priceOutput.Tax += outputItem.Tax ?? 0;
                }
            }
            catch (Exception e)
            {
                LogHelper.LogErrorTo4Net($"MaterialPriceHelper.GetMaterialPrices() error occured: {e.Message}{Environment.NewLine}{e.StackTrace}");
            }

            return priceOutput;
        }
        /// <summary>
        /// One line to price. Its nullable prices act as both input and output: GetMaterialPrices
        /// fills them when null and keeps them otherwise.
        /// </summary>
        public class InputParamters
        {
            public long? MaterialJobId { get; set; }
            public long? MaterialJobItemId { get; set; }
            public long? MaterialOrderId { get; set; }
            public long? MaterialOrderItemId { get; set; }
            /// <summary>
            /// The requested quantity. Prepaid lines use the job qty for most checks but still
            /// divide their Net by this value.
            /// </summary>
            public decimal Quantity { get; set; }
            public decimal? ProductPrice { get; set; }
            public string ProductPriceBuyOrSell { get; set; }
            public decimal? UnitPrice { get; set; }
            public bool CashSale { get; set; }
            public bool IgnorePriceAdjustToPayment { get; set; }
            public bool ExcludeRebateHidden { get; set; }
            /// <summary>
            /// Used only in the non-prepaid Net for 'L' haulage, to count how many load blocks are
            /// charged.
            /// </summary>
            public int? LoadSize { get; set; }
            public PriceLookupParamaters PriceLookupParams { get; set; }
            /// <summary>
            /// Passed through to the band helpers and the price lookups. The constructor does not
            /// create this list, so it may be null.
            /// </summary>
            public List<long> PriceBandingLogIds { get; set; }
            /// <summary>
            /// Creating PriceLookupParams here lets GetMaterialPrices read item.PriceLookupParams
            /// fields on an input built with only a few properties, as CalculateDispatchCost does.
            /// </summary>
            public InputParamters()
            {
                CashSale = false;
                IgnorePriceAdjustToPayment = false;
                ExcludeRebateHidden = false;
                PriceLookupParams = new PriceLookupParamaters();
            }
        }
        /// <summary>
        /// Criteria for the widening lookups in GetMaterialPrices. SupplierId becomes IsSupplierId.
        /// HaulierId or HaulierCode selects the haulage supplier. Date drives tax and banding, with
        /// the current time used when it is null.
        /// </summary>
        public class PriceLookupParamaters
        {
            public int? ProductId { get; set; }
            public int? UnitId { get; set; }
            public int? WasteTypeId { get; set; }
            public int? AddressId { get; set; }
            public int? AccountId { get; set; }
            public int? OutletId { get; set; }
            public int? ZoneId { get; set; }
            public int? PriceGroupId { get; set; }
            public int? SupplierId { get; set; }
            public int? HaulierId { get; set; }
            public string HaulierCode { get; set; }
            public bool HaulierInternal { get; set; }
            public DateTime? Date { get; set; }
            public int? ContainerId { get; set; }
        }
        /// <summary>
        /// Aggregate of one GetMaterialPrices call. The totals are sums of the per-line rounded Net
        /// and the per-line Vat and Tax.
        /// </summary>
        public class PriceQueryOutput
        {
            public List<PriceOutputItem> PriceItems { get; set; }
            public decimal Net { get; set; }
            public decimal Tax { get; set; }
            public decimal Vat { get; set; }
            public PriceQueryOutput()
            {
                PriceItems = new List<PriceOutputItem>();
            }
        }
        [Serializable]
        public class PriceOutputItem
        {
            /// <summary>
            /// Starts with empty banding data; the order and lookup paths may replace it, possibly
            /// with null from a lookup result.
            /// </summary>
            public PriceOutputItem()
            {
                CumulativePriceBandingData = new PriceHelper.PriceBandingData();
            }
            public string ProductCode { get; set; }
            public string ProductPriceBuyOrSell { get; set; }
            public decimal ProductPrice { get; set; }
            public decimal HaulageSellUnitPrice { get; set; }
            private char _haulageSellUnitCode { get; set; }
            public char HaulageSellUnitCode
            {
                get { return _haulageSellUnitCode; }
                set { _haulageSellUnitCode = value; }
            }
            public decimal HaulageCostUnitPrice { get; set; }
            public char HaulageCostUnitCode { get; set; }

            public decimal UnitPrice { get; set; }
            public decimal Qty { get; set; }
            /// <summary>
            /// An 'L' code returns the whole haulage amount; any other code multiplies the per-unit
            /// price by Qty. Example: 2.50 per unit × 8 = 20.00.
            /// </summary>
            public decimal HaulageSellNet
            {
                get
                {
                    if (HaulageSellUnitCode == 'L')
                    {
                        return HaulageSellUnitPrice;
                    }
                    else
                    {
                        return HaulageSellUnitPrice * Qty;
                    }
                }
            }
            /// <summary>
            /// VAT on haulage is the net ÷ 100 × VatRate, rounded to 2 places. Example: 20.00 at
            /// rate 20 gives 4.00. A null VatRate makes the product null, and Convert.ToDecimal
            /// turns that into 0.
            /// </summary>
            public decimal HaulageSellVat
            {
                get
                {
                    if (HaulageSellNet != 0)
                    {
                        decimal vatSub = HaulageSellNet / 100;
                        return Math.Round(Convert.ToDecimal(vatSub * VatRate), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            public decimal? Net { get; set; }
            public decimal? Tax { get; set; }
            public decimal? Vat { get; set; }
            public decimal? VatRate { get; set; }
            public bool MinMaxPriceAdjusted { get; set; }
            public string MinMaxPriceAdjustedText { get; set; }
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }
            public decimal? OriginalUnitPrice { get; set; }
            public int? PriceId { get; set; }
            public int? ProductId { get; set; }
            public string CustomerOrderNo { get; set; }
            public int? PriceBandingId { get; set; }
            public PriceHelper.PriceBandingData CumulativePriceBandingData { get; set; }
        }

        /// <summary>
        /// Result of CalculateMaterialCost. The CH-prefixed fields hold the cross-hire figures from
        /// the outlet's linked supplier, and the remaining price fields hold the main lookup.
        /// </summary>
        public class MaterialCostDetail
        {
            public string RadialZone { get; set; }
            public int ProductPriceId { get; set; }
            public int ProductPriceLevel { get; set; }
            public decimal? ProductPrice { get; set; }
            public string ProductTaxCode { get; set; }
            public decimal? CHProductPrice { get; set; }
            public decimal? CHUnitPrice { get; set; }
            public decimal? Tax { get; set; }
            public decimal? TaxLiable { get; set; }
            public string CustOrderNo { get; set; }
            public bool CrossHire { get; set; }
            public bool FlatRate { get; set; }
            public bool CHFlatRate { get; set; }
            public bool MinMaxPriceAdjusted { get; set; }
            public bool CHMinMaxPriceAdjusted { get; set; }
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }

            public string ProductPriceBuySell { get; set; }

            public IEnumerable<PriceBanding> PriceBands { get; set; }
            public PriceHelper.PriceBandingData PriceBandingData { get; set; }
        }

        public class CalcHaulagePricesResult
        {
            public decimal HaulageSellUnitPrice { get; set; }

            public decimal HaulageBuyUnitPrice { get; set; }
        }
        /// <summary>
        /// Filled by CalculateDispatchCost from a PriceQueryOutput. Comments receives an exception
        /// message when that call fails.
        /// </summary>
        public class CalculateCostOut
        {
            public decimal? Nett { get; set; }
            public decimal? Tax { get; set; }
            public decimal? Vatt { get; set; }

            public decimal Gross { get; set; }
            public string GridValueOutput { get; set; }
            public string Comments { get; set; }

            public bool MinMaxPriceAdjusted { get; set; }
            public List<PriceOutputItem> PriceItems { get; set; }
            public CalculateCostOut()
            {
                PriceItems = new List<PriceOutputItem>();
            }
        }
        /// <summary>
        /// A single payment found for a job: its value and the time it was created.
        /// </summary>
        public class PayDetail
        {
            public decimal Payment { get; set; }

            public DateTime? Date { get; set; }
        }
        #region Materials
        /// <summary>
        /// Returns null without a job id. Otherwise it checks payment breakdown rows for the job
        /// whose parent payment succeeded; Date is that payment's creation time and a null value
        /// counts as 0. Only when none exists does it look at direct payments with a positive
        /// value. A single row is returned, not a sum.
        /// </summary>
        public static PayDetail GetPaidValueOfMaterialJob(long? materialJobId, ZalroniaDataContext dc)
        {
            if (materialJobId == null) { return null; }
            PayDetail result = dc.PaymentBreakdowns.Where(x => x.MaterialJobId == materialJobId && x.Payment.Success && x.Deleted == false).Select(x => new PayDetail() { Date = x.Payment.Created, Payment = x.Value ?? 0 }).FirstOrDefault();

            if (result == null)
            {
                result = dc.Payments.Where(x => x.MaterialJobId == materialJobId && x.Success && x.Value > 0 && x.Deleted == false).Select(x => new PayDetail() { Date = x.Created, Payment = x.Value ?? 0 }).FirstOrDefault();
            }
            return result;
        }
        /// <summary>
        /// Divides a flat-rate total into a per-unit price rounded to 2 places, half away from
        /// zero. Example: 100 over quantity 8 gives 12.50. A null price, a non-flat rate or a zero
        /// quantity returns the input unchanged.
        /// </summary>
        public static decimal? CheckFlatRate(decimal? itemPrice, decimal quantity, bool flatRate)
        {
            //if it's a flat price then work out what the individual product price will be
            if (itemPrice.HasValue && flatRate && quantity != 0)
            {
                return Math.Round(itemPrice.Value / quantity, 2, MidpointRounding.AwayFromZero);
            }
            return itemPrice;
        }

        /// <summary>
        /// Re-Calculate a price on a material order
        /// </summary>
        /// <param name="orderId">The id of the order to reprice</param>
        /// <param name="user">User name of the current user</param>
        /// <param name="allowUpdateOnSetPrices">Update the order item price</param>
        /// <param name="updateEvenWhenPriceIsDifferent">Update the order item price</param>
        /// <param name="dc">Data context</param>
        /// <returns>Repricing messages - account no, address no, order no, item id, message</returns>
        public static object[] ReCalcPriceId(long orderId, string user, bool allowUpdateOnSetPrices, bool updateEvenWhenPriceIsDifferent, ZalroniaDataContext dc)
        {
            // Each item that produces a message replaces this array, so the caller receives only
            // the last item's message, or null when no item produced one.
            object[] itemWithUpdatedPrices = null;

            MaterialOrder order = dc.MaterialOrders.FirstOrDefault(a => a.Id == orderId);
            if (order != null)
            {
                // Skips items that already have a price id unless allowUpdateOnSetPrices is true.
                // It also skips deleted lines and lines without a product, which keeps the
                // (int)prodId cast below from failing.
                foreach (MaterialOrderItem item in order.MaterialOrderItems.Where(a => (allowUpdateOnSetPrices || !a.PriceId.HasValue) && !a.Deleted && a.ProductId != null))
                {
                    int? addressId = item.MaterialOrder.AddressId;
                    int? accountId = item.MaterialOrder.AccountId;
                    int? prodId = item.ProductId;
                    int? unitId = item.UnitId;
                    int? outletId = item.OutletId;
                    int? haulierId = item.HaulierId;
                    int? zoneId = item.MaterialOrder.ZoneId;
                    string accountNo = item.MaterialOrder.Account != null ? item.MaterialOrder.Account.AccountNo : "";
                    string addressNo = item.MaterialOrder.Address != null ? item.MaterialOrder.Address.AddressNo : "";

                    // Looks up with banding off at the current time. tempAccountChoosen is false,
                    // so address-based prices can be used.
                    PriceHelper.PriceResult result = CalculateMaterialProductPrice(
                        (int)prodId, 
                        unitId, 
                        outletId, 
                        haulierId, 
                        zoneId, 
                        accountNo, 
                        addressNo, 
                        false, 
                        DateTime.Now, 
                        item.Id, 
                        false, 
                        null, 
                        null, 
                        dc
                    );
                    if (result != null)
                    {
                        // The order's CashSale flag decides whether the cash or the account price
                        // is compared.
                        var newPrice = order.CashSale ? result.PriceCash : result.PriceAccount;
                        if (newPrice > 0)
                        {
                            // The price id and level are written only when the new price equals
                            // the stored one or updateEvenWhenPriceIsDifferent is set. The stored
                            // ProductPrice itself is never changed by this method.
                            if (newPrice == item.ProductPrice || updateEvenWhenPriceIsDifferent)
                            {
                                item.PriceId = result.Id;
                                item.PriceLevel = result.Level;
                                LoggedDataHelper.Log(LogAction.Edit, $"MO PriceID Update: {item.Product.Code} {order.OrderNo}", order.AccountId, order.AddressId, item.Id.ToString(), LogType.Orders, dc, true);

                                itemWithUpdatedPrices = new object[]
                                {
                                            accountNo, addressNo, item.MaterialOrder.OrderNo, item.Id, "Price Update"
                                };
                            }
                            else if (newPrice > 0)
                            {
                                // A positive price that differs from the stored one is only
                                // reported as "Value diff" with both prices; the item is left as
                                // it was.
                                itemWithUpdatedPrices = new object[]
                                {
                                    accountNo, addressNo, item.MaterialOrder.OrderNo, item.Id, "Value diff", newPrice, item.ProductPrice
                                };
                            }
                        }
                        else
                        {
                            // No positive price was found: the item stays unchanged and is
                            // reported as "No Search Value".
                            itemWithUpdatedPrices = new object[] {
                                 accountNo, addressNo, item.MaterialOrder.OrderNo, item.Id, "No Search Value", newPrice, item.ProductPrice
                            };
                        }
                    }
                }
                // Saves all price id changes for the order in one call after the loop.
                dc.SubmitChanges();
            }
            return itemWithUpdatedPrices;
        }

        /// <summary>
        /// Calculates the material product price
        /// </summary>
        public static PriceHelper.PriceResult CalculateMaterialProductPrice(int productId, int? unitId, int? outletId, int? supplierId, int? zoneId, string accCode, string addCode, bool tempAccountChoosen, DateTime? jobDate, long? materialOrderItemId, bool applyBandPricing, decimal? jobQuantity, List<long> bandLogIds, ZalroniaDataContext dc)
        {
            // Banding applies only when the caller asks for it and priceenenablepricebanding is
            // on.
            bool applyPriceBanding = (applyBandPricing && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc)));
            // check if delivery sites are enabled and if so refetch zone to support tipping site prices
            bool deliverySitesEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenableradialsonlookup", dc));
            // With priceenableradialsonlookup on, the zone is replaced by the zone linked to the
            // address and outlet when one exists. The zone used is reported back through
            // RadialZoneId so CalculateMaterialCost can show a substitution.
            if (deliverySitesEnabled && outletId.HasValue)
            {
                Outlet outlet = null;
                outlet = OutletHelper.GetOutletFromId((int)outletId, dc);
                int? addressId = AddressHelper.GetAddressIdFromAddressNo(addCode, dc);
                int? zId = null;
                if (outlet != null)
                {
                    zId = AddressOutletZoneHelper.GetZoneId(addressId, outletId, dc);
                    if (zId.HasValue) zoneId = zId;
                }
            }
            // Runs three CaclCostBase passes. The first is address-restricted with no account id,
            // the second account-restricted with no address id, and the third unrestricted. Each
            // pass itself tries with the supplier and then without it, so up to six lookups run.
            PriceHelper.PriceResult _result = CaclCostBase(productId, unitId, outletId, supplierId, zoneId, accCode, addCode, true, false, tempAccountChoosen, jobDate, applyBandPricing, jobQuantity, bandLogIds, dc);
            if (_result == null || _result.Id == 0)
            {
                //not found on cash or account prices so try non-account prices
                _result = CaclCostBase(productId, unitId, outletId, supplierId, zoneId, accCode, addCode, true, true, tempAccountChoosen, jobDate, applyBandPricing, jobQuantity, bandLogIds, dc);
                if (_result == null || _result.Id == 0)
                {
                    //try lookup without account or address
                    _result = CaclCostBase(productId, unitId, outletId, supplierId, zoneId, accCode, addCode, false, false, tempAccountChoosen, jobDate, applyBandPricing, jobQuantity, bandLogIds, dc);
                }
            }
            if (deliverySitesEnabled && outletId.HasValue && _result != null)
            {
                _result.RadialZoneId = zoneId;
            }

            decimal conversion;
            //if product is fabricated
            if (_result != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("material_applypriceconversionforfabricated", dc)) && ProductHelper.IsProductFabricated(productId, dc))
            {
                //Return price should be original price if it's a credit. Should return calculated price if it's a sales invoice/credit
                conversion = ProductHelper.GetProductConversionFromId(productId, dc);
                if (conversion > 0)
                {
                    if (_result.PriceCash != null && _result.PriceCash > 0)
                    {
                        _result.PriceCash = _result.PriceCash * conversion;
                    }
                    if (_result.PriceAccount != null && _result.PriceAccount > 0)
                    {
                        _result.PriceAccount = _result.PriceAccount * conversion;
                    }
                }
            }

            //Check for price banding values
            if (applyPriceBanding && _result != null && _result.Id != 0 && materialOrderItemId.HasValue)
            {
                int? bandingPeriodId = dc.PriceBandings.Where(x => x.Deleted == false && x.PriceId == _result.Id).Select(x => x.BandingPeriodId).FirstOrDefault();

                // Quantity-driven bands receive the account and cash prices as separate bases, and
                // both result prices are replaced by the band output.
                if (bandingPeriodId == CumulativeBandsPeriodId || bandingPeriodId == FixedBandsPeriodId)
                {
                    PriceHelper.PriceBandingData calc = null;

                    if (bandingPeriodId == CumulativeBandsPeriodId)
                    {
                        calc = PriceHelper.GetCumulativeBandsQuantityProductPrice(PriceBandingType.MaterialOrderItem, materialOrderItemId.Value, jobQuantity, _result.PriceAccount, _result.PriceCash, bandLogIds, "price lookup", dc);
                    }
                    else if (bandingPeriodId == FixedBandsPeriodId)
                    {
                        calc = PriceHelper.GetFixedBandsQuantityProductPrice(PriceBandingType.MaterialOrderItem, materialOrderItemId.Value, jobQuantity, _result.PriceAccount, _result.PriceCash, bandLogIds, "price lookup", dc);
                    }

                    _result.PriceCash = calc.CashProductPrice;
                    _result.PriceAccount = calc.AccountProductPrice;
                    _result.PriceBandingData = calc;
                }
                else
                {
                    //its a fixed price
                    PriceHelper.ProductPrice prodPrice = GetProductBandPrice(materialOrderItemId, _result.Id, null, jobDate, dc);
                    if (prodPrice != null)
                    {
                        _result.PriceCash = prodPrice.Cash;
                        _result.PriceAccount = prodPrice.Account;
                    }
                }
            }
            return _result;
        }
        /// <summary>
        /// Builds one set of criteria and calls GetProductPrice, retrying once without the supplier
        /// when nothing with a non-zero Id is found.
        /// </summary>
        private static PriceHelper.PriceResult CaclCostBase(int productId, int? unitId, int? outletId, int? supplierId, int? zoneId, string accCode, string addCode, bool checkOnlyAccAddValues, bool withAccount, bool tempAccountChoosen, DateTime? jobDate, bool applyBandPricing, decimal? jobQuantity, List<long> priceBandingLogIds, ZalroniaDataContext dc)
        {
            var calc = new PriceHelper(applyBandPricing);
            int? accountId = null;
            int? priceGroupId = null;
            int? addressId = null;
            int? wasteTypeId = null;

            // The price group comes from the account in every pass, but the account id itself is
            // used only when withAccount is true.
            if (!string.IsNullOrWhiteSpace(accCode))
            {
                AccountHelper.AccountPriceGroup acountIds = AccountHelper.GetAccountAndPriceGroupId(accCode, dc);
                if (acountIds != null)
                {
                    if (withAccount)
                    {
                        accountId = acountIds.AccountId;
                    }
                    priceGroupId = acountIds.AccountPriceGroupId;                    
                }
            }

            // The address id is used only when no temporary account was chosen and the pass is
            // address-restricted.
            if (!tempAccountChoosen)
            {
                if (!withAccount && checkOnlyAccAddValues)
                {
                    addressId = AddressHelper.GetAddressIdFromAddressNo(addCode, dc);
                }
            }

            //First calculation with account and address
            PriceHelper.ProductPriceArguments prodArg = new PriceHelper.ProductPriceArguments()
            {
                ProductId = productId,
                UnitId = unitId,
                WasteTypeId = wasteTypeId,
                AddressId = addressId,
                AccountId = accountId,
                OutletId = outletId,
                ZoneId = zoneId,
                PriceGroupId = priceGroupId,
                IsSupplierId = supplierId,
                ContainerId = null,
                CheckOnlyAccAddValues = checkOnlyAccAddValues,
                JobDate = jobDate,
                JobQuantity = jobQuantity,
                PriceBandingLogIds = priceBandingLogIds
            };
            PriceHelper.PriceResult result = calc.GetProductPrice(prodArg, dc);

            // The retry does not set ContainerId, so it keeps its default.
            if (result == null || result.Id == 0)
            {
                //Second calculation with no supplier
                prodArg = new PriceHelper.ProductPriceArguments()
                {
                    ProductId = productId,
                    UnitId = unitId,
                    WasteTypeId = wasteTypeId,
                    AddressId = addressId,
                    AccountId = accountId,
                    OutletId = outletId,
                    ZoneId = zoneId,
                    PriceGroupId = priceGroupId,
                    IsSupplierId = null,
                    CheckOnlyAccAddValues = checkOnlyAccAddValues,
                    JobDate = jobDate,
                    JobQuantity = jobQuantity,
                    PriceBandingLogIds = priceBandingLogIds
                };
                result = calc.GetProductPrice(prodArg, dc);
            }

            return result;
        }

        /// <summary>
        /// Calculates the material cost details of a product, including haulage, cross hire and tax values
        /// </summary>
        public static MaterialCostDetail CalculateMaterialCost(string accountCode, string tempAccountCode, string addressCode, string productCode, string outletCode, string unitCode, string haulierCode, string zoneCode, bool cashSalesAc, string haulageCode, TextBox haulageSell, TextBox cHHaulageSell, string haulageSellUnit, TextBox haulageBuy, TextBox cHHaulageBuy, string haulageBuyUnit, decimal? productQty, decimal curPrice, string custOrderNo, string mode, string defaultLoadSize, string vehicleType, bool forceHaulage, DateTime? date, bool applyBandPricing, long? materialOrderItemId, List<long> bandLogIds, bool alwaysReturnPriceId, ZalroniaDataContext dc)
        {
            // Returns null when orderdisablepricelookup is on; callers must handle a null result.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderdisablepricelookup", dc)))
            {
                return null;
            }

            // An unknown product code returns this empty detail with every price left null.
            MaterialCostDetail costDetail = new MaterialCostDetail();
            Product product = ProductHelper.GetProductFromCode(productCode, dc);
            if (product != null)
            {
                bool setPpuFromPriceLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("pricesetppufrompricelookup", dc));
                // True only when purchasing is disabled and the rebate type setting is Matrix. For
                // buy prices it causes the haulage boxes to be cleared instead of calculated.
                bool rebateMatrix = !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc)) && RebateHelper.GetRebateType(SettingsHelper.LoadSetting("rebatetype", dc)) == RebateHelper.RebateType.Matrix;
                int? outletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                int? unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitCode, dc, true);
                int? zoneId = ZoneHelper.GetZoneIdFromCodeExclDeleted(zoneCode, dc);
                int? accountId = AccountHelper.GetAccountIdFromAccountNo(accountCode, dc, false);
                int? tempAccountId = AccountHelper.GetAccountIdFromAccountNo(tempAccountCode, dc, false);
                int? addressId = AddressHelper.GetAddressIdFromAddressNo(addressCode, dc);
                int? haulierId = SupplierHelper.GetHaulierIdFromCode(haulierCode, dc);

                // Any non-empty temporary account code stops address-based pricing inside
                // CaclCostBase.
                PriceHelper.PriceResult _result = CalculateMaterialProductPrice(product.Id, unitId, outletId, haulierId, zoneId, accountCode, addressCode, !string.IsNullOrEmpty(tempAccountCode), date, materialOrderItemId, applyBandPricing, productQty, bandLogIds, dc);

                // RadialZone is filled only when the lookup used a different zone from the one
                // requested.
                if (_result != null && _result.RadialZoneId.HasValue && _result.RadialZoneId != zoneId)
                {
                    costDetail.RadialZone = ZoneHelper.GetZoneCodeFromId(_result.RadialZoneId, false, dc);
                }
                else
                {
                    costDetail.RadialZone = "";
                }

                if (_result != null && (_result.PriceCash.HasValue || _result.PriceAccount.HasValue))
                {
                    costDetail.ProductPriceBuySell = _result.BuyOrSell;
                    costDetail.FlatRate = _result.FlatRate;
                    // The price id, level and price are returned only when the current price is 0,
                    // the result is flat rate, banding data exists or alwaysReturnPriceId is set.
                    // Otherwise costDetail.ProductPrice stays null and the caller's current price
                    // stands.
                    decimal? productPrice = CheckFlatRate(cashSalesAc ? _result.PriceCash ?? 0 : _result.PriceAccount ?? 0, productQty.GetValueOrDefault(), _result.FlatRate);
                    if (curPrice == 0 || _result.FlatRate || _result.PriceBandingData != null || alwaysReturnPriceId)
                    {
                        costDetail.ProductPriceId = _result.Id;
                        costDetail.ProductPriceLevel = _result.Level;
                        costDetail.ProductPrice = productPrice;
                    }

                    if (rebateMatrix && costDetail.ProductPriceBuySell == "B")
                    {
                        haulageSell.Text = "";
                        haulageBuy.Text = "";
                    }
                    else if ((haulageCode == "H" || haulageCode == "X") && productPrice.HasValue && !product.ExcludeHaulageCalculations)
                    {
                        CalcHaulageCosts(_result, addressId, product.Id, unitCode, outletId, zoneId, haulierId, haulageSell, haulageSellUnit, haulageBuy, haulageBuyUnit, productPrice.GetValueOrDefault(), defaultLoadSize, productQty, null, null, null, vehicleType, forceHaulage, dc);
                        // With pricesetppufrompricelookup on, the product price is rebuilt through
                        // PPUEdited using the haulage sell box. The box text is parsed with
                        // Convert.ToDecimal, so non-numeric text throws.
                        if (setPpuFromPriceLookup)
                        {
                            productPrice = MaterialOrderHelper.PPUEdited(productPrice.GetValueOrDefault(), !string.IsNullOrEmpty(haulageSell.Text) ? Convert.ToDecimal(haulageSell.Text) : 0, haulageSellUnit);
                            costDetail.ProductPrice = productPrice;
                        }
                    }

                    // The customer order number from the price is used only when the caller has
                    // none.
                    if (string.IsNullOrEmpty(custOrderNo) && !string.IsNullOrEmpty(_result.CustomerOrderNo))
                    {
                        costDetail.CustOrderNo = _result.CustomerOrderNo;
                    }
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc)))
                    {
                        costDetail.PriceBands = dc.PriceBandings.Where(x => x.PriceId == _result.Id && x.Deleted == false);
                        costDetail.PriceBandingData = _result.PriceBandingData;
                    }
                    costDetail.MinPrice = _result.MinPrice;
                    costDetail.MaxPrice = _result.MaxPrice;
                }

                //cross hire prices from the supplier linked to the outlet
                if (OutletHelper.IsOutletLinkedToSupplier(outletCode, dc))
                {
                    costDetail.CrossHire = true;
                    int? outletSupplierId = OutletHelper.GetOutletSupplierIdFromCode(outletCode, dc);
                    PriceHelper.PriceResult crossHireResult = MaterialSupplierCalcCostBase(accountCode, tempAccountCode, addressCode, product.Id, unitCode, outletId, outletSupplierId, zoneId, true, false, mode, productQty, dc);
                    if (crossHireResult == null || crossHireResult.Id == 0)
                    {
                        crossHireResult = MaterialSupplierCalcCostBase(accountCode, tempAccountCode, addressCode, product.Id, unitCode, outletId, outletSupplierId, zoneId, true, true, mode, productQty, dc);
                        if (crossHireResult == null || crossHireResult.Id == 0)
                        {
                            crossHireResult = MaterialSupplierCalcCostBase(accountCode, tempAccountCode, addressCode, product.Id, unitCode, outletId, outletSupplierId, zoneId, false, false, mode, productQty, dc);
                        }
                    }

                    // Cross-hire figures are set only when a positive cash or account price was
                    // found.
                    if (crossHireResult != null && ((crossHireResult.PriceCash ?? 0) > 0 || (crossHireResult.PriceAccount ?? 0) > 0))
                    {
                        costDetail.CHFlatRate = crossHireResult.FlatRate;
                        decimal? crossHirePrice = CheckFlatRate(cashSalesAc ? crossHireResult.PriceCash ?? 0 : crossHireResult.PriceAccount ?? 0, productQty.GetValueOrDefault(), crossHireResult.FlatRate);
                        costDetail.CHProductPrice = crossHirePrice;
                        if ((haulageCode == "H" || haulageCode == "X") && crossHirePrice.HasValue && !product.ExcludeHaulageCalculations)
                        {
                            CalcHaulageCosts(crossHireResult, addressId, product.Id, unitCode, outletId, zoneId, haulierId, cHHaulageSell, haulageSellUnit, cHHaulageBuy, haulageBuyUnit, crossHirePrice.Value, defaultLoadSize, productQty, null, null, null, vehicleType, forceHaulage, dc);
                            if (setPpuFromPriceLookup)
                            {
                                crossHirePrice = MaterialOrderHelper.PPUEdited(crossHirePrice.GetValueOrDefault(), !string.IsNullOrEmpty(cHHaulageSell.Text) ? Convert.ToDecimal(cHHaulageSell.Text) : 0, haulageSellUnit);
                                costDetail.CHProductPrice = crossHirePrice;
                            }
                        }

                        decimal? crossHireHaulageSell = null;
                        if (!string.IsNullOrEmpty(cHHaulageSell.Text))
                        {
                            crossHireHaulageSell = Convert.ToDecimal(cHHaulageSell.Text);
                        }
                        // The cross-hire unit price is the cross-hire product price plus the
                        // cross-hire haulage sell box. Example: 12.00 + 3.50 = 15.50; an empty box
                        // counts as 0.
                        costDetail.CHUnitPrice = (crossHirePrice ?? 0) + (crossHireHaulageSell ?? 0);
                    }
                }

                // Tax details are computed for anything that is not a buy price, including results
                // with no prices, where ProductPriceBuySell stays null. A tax-inclusive price sets
                // Tax to 0 and records the rate × quantity as TaxLiable; an exclusive price sets
                // Tax to rate × quantity.
                if (_result != null && costDetail.ProductPriceBuySell != "B")
                {
                    costDetail.ProductTaxCode = product.TaxCode != null ? product.TaxCode.Code : "";
                    if (_result.InclusiveOfTax)
                    {
                        costDetail.Tax = 0;
                        costDetail.TaxLiable = 0;
                        if (product.TaxCode != null)
                        {
                            decimal? taxRate = FinanceHelper.GetTaxRate(null, product.TaxCode.Code, DateTime.Now, outletId, dc);
                            if (taxRate.HasValue && productQty.HasValue)
                            {
                                costDetail.TaxLiable = taxRate * productQty;
                            }
                        }
                    }
                    else if (product.TaxCode != null)
                    {
                        decimal? taxRate = FinanceHelper.GetTaxRate(null, product.TaxCode.Code, DateTime.Now, outletId, dc);
                        if (taxRate.HasValue && productQty.HasValue)
                        {
                            costDetail.Tax = taxRate * productQty;
                        }
                        else
                        {
                            costDetail.Tax = 0;
                        }
                    }
                    else
                    {
                        costDetail.Tax = 0;
                    }
                }
            }
            return costDetail;
        }

        /// <summary>
        /// Fills the haulage cost and sell text boxes from HaulageHelper, either for this item
        /// alone or for a parent item and its linked children.
        /// </summary>
        private static void CalcHaulageCosts(PriceHelper.PriceResult _result, int? addressId, int productId, string unitCode, int? outletId, int? zoneId, int? haulierId, TextBox outputSellControl, string sellPayCode, TextBox outputCostControl, string buyPayCode, decimal productPrice, string defaultLoadSize, decimal? qty, string parentQuoteItem, int? itemId, long? parentId, string vehicleType, bool forceHaulage, ZalroniaDataContext dc)
        {
            // Load size comes from the defaultorderloadsize setting, with "20" as the fallback
            // when empty, and is overridden by defaultLoadSize. Convert.ToInt32 throws on text
            // that is not a number.
            string loadSizeSetting = SettingsHelper.LoadSetting("defaultorderloadsize", dc);
            if (string.IsNullOrEmpty(loadSizeSetting)) loadSizeSetting = "20";
            int loadSize = Convert.ToInt32(loadSizeSetting);
            if (!string.IsNullOrEmpty(defaultLoadSize))
            {
                loadSize = Convert.ToInt32(defaultLoadSize);
            }

            decimal quantity = 0;
            if (qty.HasValue)
            {
                quantity = qty.Value;
            }

            // Only the first character of each pay code is passed; an empty code becomes null.
            char? buyCode = null;
            if (!string.IsNullOrEmpty(buyPayCode)) buyCode = buyPayCode[0];
            char? sellCode = null;
            if (!string.IsNullOrEmpty(sellPayCode)) sellCode = sellPayCode[0];

            // Runs when materialfabricatedloadcalculation is on and parentQuoteItem is not
            // "(None)". CalculateMaterialCost passes null, so with the setting on it always takes
            // this branch, where haulage covers the packs of the parent and all its child items.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialfabricatedloadcalculation", dc)) && parentQuoteItem != "(None)")
            {
                //the haulage is worked out on the packs needed by the parent item and all of its child items
                IQueryable<MaterialOrderItem> linkedItems = dc.MaterialOrderItems.Where(a => (a.Id == parentId || a.ParentOrderItemId == parentId) &&
                                                                                             (itemId != null ? a.Id != itemId : true) &&
                                                                                             a.Deleted == false &&
                                                                                             a.ProductId != null &&
                                                                                             a.QtyReqd != null);
                // Example: this item is 50 with conversion 10, giving 5 packs, and a linked item
                // is 30 with conversion 10, giving 3 packs. The total of 8 packs times this
                // product's conversion of 10 gives 80 for haulage.
                decimal totalPackNeeded = GetProductPackSizeConversion(productId, quantity, dc);
                // linkedItems is an IQueryable, so each of the two loops runs its own database
                // query.
                foreach (MaterialOrderItem linkedItem in linkedItems)
                {
                    totalPackNeeded = totalPackNeeded + GetProductPackSizeConversion(linkedItem.ProductId.Value, linkedItem.QtyReqd.Value, dc);
                }
                decimal conversion = ProductHelper.GetProductConversionFromId(productId, dc);
                decimal totalQuantity = totalPackNeeded * conversion;

                HaulageHelper.HaulagePriceResult haulageResult = HaulageHelper.CalculateHaulageSellPrice(_result, addressId, productId, outletId, zoneId, haulierId, loadSize, totalQuantity, productPrice, buyCode, sellCode, unitCode, vehicleType, dc);
                if (haulageResult != null)
                {
                    // In this branch the boxes are always overwritten, even when they already hold
                    // text.
                    outputCostControl.Text = haulageResult.HaulageBuy.HasValue ? haulageResult.HaulageBuy.Value.ToString("N") : "";
                    outputSellControl.Text = haulageResult.HaulageSell.HasValue ? haulageResult.HaulageSell.Value.ToString("N") : "";
                }
                else if (forceHaulage)
                {
                    outputCostControl.Text = "0";
                    outputSellControl.Text = "0";
                }

                // Each linked saved item has its haulage and totals recomputed for the combined
                // pack count and is saved immediately.
                foreach (MaterialOrderItem linkedItem in linkedItems)
                {
                    RecalculateSavedItemWithHaulageChange(linkedItem, totalPackNeeded, unitCode, vehicleType, dc);
                }
            }
            else
            {
                HaulageHelper.HaulagePriceResult haulageResult = HaulageHelper.CalculateHaulageSellPrice(_result, addressId, productId, outletId, zoneId, haulierId, loadSize, quantity, productPrice, buyCode, sellCode, unitCode, vehicleType, dc);
                if (haulageResult != null)
                {
                    // Existing text is kept unless the box is empty, the price is flat rate, or
                    // forceHaulage is set.
                    if (outputCostControl != null && ((string.IsNullOrEmpty(outputCostControl.Text) || _result.FlatRate) || forceHaulage))
                    {
                        outputCostControl.Text = haulageResult.HaulageBuy.HasValue ? haulageResult.HaulageBuy.Value.ToString("N") : "";
                    }
                    if (outputSellControl != null && ((string.IsNullOrEmpty(outputSellControl.Text) || _result.FlatRate) || forceHaulage))
                    {
                        outputSellControl.Text = haulageResult.HaulageSell.HasValue ? haulageResult.HaulageSell.Value.ToString("N") : "";
                    }
                }
            }
        }

        /// <summary>
        /// Get the number of packs needed for a quantity of a product
        /// </summary>
        public static decimal GetProductPackSizeConversion(int productId, decimal quantity, ZalroniaDataContext dc)
        {
            // Example: quantity 50 with conversion 10 gives 5 packs. A zero quantity or a
            // non-positive conversion returns the quantity unchanged.
            decimal conversion = ProductHelper.GetProductConversionFromId(productId, dc);
            if (quantity > 0 && conversion > 0)
            {
                return quantity / conversion;
            }
            return quantity;
        }

        private static void RecalculateSavedItemWithHaulageChange(MaterialOrderItem orderItem, decimal totalPackNeeded, string unitCode, string vehicleType, ZalroniaDataContext dc)
        {
            decimal conversion = ProductHelper.GetProductConversionFromId(orderItem.ProductId.Value, dc);
            decimal totalQuantity = totalPackNeeded * conversion;

            // Load size comes from the order, then its address, then the defaultorderloadsize
            // setting, and finally "20".
            int? haulageLoadSize = orderItem.MaterialOrder.LoadSize ?? orderItem.MaterialOrder.Address?.LoadSize;
            if (haulageLoadSize == null)
            {
                string loadSizeSetting = SettingsHelper.LoadSetting("defaultorderloadsize", dc);
                haulageLoadSize = Convert.ToInt32(string.IsNullOrEmpty(loadSizeSetting) ? "20" : loadSizeSetting);
            }

            // Passes an empty PriceResult, and the order's SupplierId as the haulier.
            HaulageHelper.HaulagePriceResult haulageResult = HaulageHelper.CalculateHaulageSellPrice(
                new PriceHelper.PriceResult(),
                orderItem.MaterialOrder.AddressId,
                orderItem.ProductId.Value,
                orderItem.OutletId,
                orderItem.MaterialOrder.ZoneId,
                orderItem.MaterialOrder.SupplierId,
                haulageLoadSize.Value,
                totalQuantity,
                orderItem.ProductPrice.Value,
                orderItem.HaulierCostCode,
                orderItem.HaulierSellCode,
                unitCode,
                vehicleType,
                dc
            );

            if (haulageResult != null)
            {
                orderItem.HaulierUnitCost = haulageResult.HaulageBuy ?? 0;
                orderItem.HaulierUnitSell = haulageResult.HaulageSell ?? 0;

                // 'L' codes keep the whole unit amount, while other codes multiply it by QtyReqd.
                // The same rule is applied to cost and to sell.
                if (orderItem.HaulierCostCode == 'L')
                {
                    orderItem.HaulierCost = orderItem.HaulierUnitCost;
                }
                else
                {
                    orderItem.HaulierCost = orderItem.HaulierUnitCost * orderItem.QtyReqd;
                }

                if (orderItem.HaulierSellCode == 'L')
                {
                    orderItem.HaulierSell = orderItem.HaulierUnitSell;
                }
                else
                {
                    orderItem.HaulierSell = orderItem.HaulierUnitSell * orderItem.QtyReqd;
                }

                int? loadSize = orderItem.MaterialOrder.LoadSize;
                if (loadSize == null && orderItem.MaterialOrder.Address != null)
                {
                    loadSize = orderItem.MaterialOrder.Address.LoadSize;
                }

                // Recomputes the saved line from its stored values, passed as strings, so that the
                // unit price, subtotal, gross and VAT reflect the new haulage.
                MaterialOrderHelper.OrderItemCalculation calculation = MaterialOrderHelper.CalculateOrderItem(
                    orderItem.QtyReqd.ToString(),
                    orderItem.ProductPrice.ToString(),
                    Convert.ToString(orderItem.ProductPriceBuyOrSell),
                    SupplierHelper.GetSupplierCodeFromId(orderItem.HaulierId, dc),
                    orderItem.HaulierUnitCost.ToString(),
                    orderItem.HaulierCostCode.ToString(),
                    orderItem.HaulierUnitSell.ToString(),
                    orderItem.HaulierSellCode.ToString(),
                    "",
                    "",
                    orderItem.TaxCode != null ? orderItem.TaxCode.Code : "",
                    orderItem.TaxAmount.ToString(),
                    orderItem.VATCode != null ? orderItem.VATCode.Code : "",
                    "",
                    "",
                    "",
                    "",
                    orderItem.UnitPrice.ToString(),
                    loadSize,
                    false,
                    orderItem.MinPrice.HasValue ? orderItem.MinPrice.ToString() : "",
                    orderItem.MaxPrice.HasValue ? orderItem.MaxPrice.ToString() : "",
                    dc
                );

                orderItem.UnitPrice = calculation.Output.UnitPrice;
                orderItem.SubTotal = calculation.Output.SubTotal;
                orderItem.Total = calculation.Output.Gross;
                orderItem.Vat = calculation.Output.Vatt;
                // Each linked item is saved by its own SubmitChanges call.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Criteria-building counterpart of CaclCostBase for cross-hire. It uses the outlet's
        /// supplier, dates the lookup today, does not retry without the supplier, and applies no
        /// banding.
        /// </summary>
        private static PriceHelper.PriceResult MaterialSupplierCalcCostBase(string accountNo, string tempAccountCode, string addressNo, int productId, string unitofsale, int? outletId, int? supplierId, int? zoneId, bool checkOnlyAccAddValues, bool withAccount, string mode, decimal? jobQuantity, ZalroniaDataContext dc)
        {
            var calc = new PriceHelper();
            int? accountId = null;
            int? priceGroupId = null;
            int? addressId = null;            
            int? containerId = null;            
            int? unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitofsale, dc, true);
            Address address = AddressHelper.GetAddressFromAddressNo(addressNo, dc);
            Account account = null;

            // The account is loaded only for the account pass, which also supplies its price
            // group.
            if (withAccount && !string.IsNullOrEmpty(accountNo))
            {
                account = AccountHelper.GetAccountFromAccountNo(accountNo, dc);
                accountId = account.Id;
                priceGroupId = account.PriceGroupId;
            }
            // The address id is used only when no temporary account code is given and the pass is
            // address-restricted.
            if (String.IsNullOrEmpty(tempAccountCode))
            {
                if (address != null)
                {
                    if (!withAccount && checkOnlyAccAddValues)
                    {
                        addressId = address.Id;
                    }
                }
            }
            PriceHelper.ProductPriceArguments prodArg = new PriceHelper.ProductPriceArguments()
            {
                ProductId = productId,
                UnitId = unitId,
                WasteTypeId = containerId,
                AddressId = addressId,
                AccountId = accountId,
                OutletId = outletId,
                ZoneId = zoneId,
                PriceGroupId = priceGroupId,
                IsSupplierId = supplierId,
                CheckOnlyAccAddValues = checkOnlyAccAddValues,
                JobDate = DateTime.Today,
                JobQuantity = jobQuantity
            };
            PriceHelper.PriceResult result = calc.GetProductPrice(prodArg, dc);
            // In "test" mode the parameters used and the cash and account prices found are written
            // to the log.
            if (mode != null && mode == "test")
            {
                string logPrices = "";
                if(result != null)
                {
                    logPrices = " Cash Price: " + (result.PriceCash == null ? "" : result.PriceCash.ToString());
                    logPrices = logPrices + " Account Price: " + (result.PriceAccount == null ? "" : result.PriceAccount.ToString());
                }                
                LogHelper.Log(LogAction.TestValue, calc.ParametersUsed + logPrices, null, null, null, LogType.Default, dc);
            }
            return result;
        }
        #endregion
        #region Tank Prices
        /// <summary>
        /// Get tank price that is linked to the material order item Id. This is used as a reference or mnemonic pricing key
        /// </summary>
        /// <param name="materialOrderItemId">Material order item Id</param>
        /// <param name="priceId">Price if of the material order</param>
        /// <param name="orderProductPrice">Order item's product price</param>
        /// <param name="jobDate">Date of job</param>
        /// <param name="dc">Data context</param>
        /// <returns></returns>
        public static PriceHelper.ProductPrice GetProductBandPriceRef(long? materialOrderItemId, int? priceId, bool cashSale, decimal? orderProductPrice, DateTime? jobDate, ZalroniaDataContext dc)
        {
            // Never returns null. Without a band price or stored price, it returns a price of 0
            // for both cash and account, flagged with the caller's cash-sale choice.
            PriceHelper.ProductPrice price = GetProductBandPrice(materialOrderItemId, priceId, orderProductPrice, jobDate, dc);
            if (price == null)
            {
                //if still null then just use orginal price when order was created
                price = new PriceHelper.ProductPrice(orderProductPrice ?? 0, orderProductPrice ?? 0, null);
            }
            price.CashSale = cashSale;
            return price;
        }

        /// <summary>
        /// Get tank price that is linked to a price banding Id
        /// </summary>
        /// <param name="id">Primary key of a price banding</param>
        public static PriceHelper.ProductPrice GetProductBandPriceById(int? id, bool cashSale, ZalroniaDataContext dc)
        {
            // Returns null when no band row has this id. The banding id is copied onto the result.
            return dc.PriceBandings.Where(x => x.Id == id).Select(x => new PriceHelper.ProductPrice()
            {
                Account = x.AccountPrice,
                Cash = x.CashPrice,
                CashSale = cashSale,
                PriceBandingId = id,
            }).FirstOrDefault();
        }

        /// <summary>
        /// This gets the price based on logic to use either material order item id, price id of the material order item or the material order item product price
        /// </summary>
        public static PriceHelper.ProductPrice GetProductBandPrice(long? materialOrderItemId, int? priceId, decimal? orderProductPrice, DateTime? jobDate, ZalroniaDataContext dc)
        {
            // Bands linked to the order item come first. If there are none, a known order price is
            // returned straight away; otherwise the bands on the price record are used, and null
            // is returned when there is no price id either.
            PriceHelper.ProductPrice price = null; 
            decimal? CurrentQuantity = null;
            List<PriceBanding> priceBands = null;
            if (materialOrderItemId != null)
            {
                priceBands = dc.PriceBandings.Where(x => x.MaterialOrderItemId == materialOrderItemId && x.Deleted == false).ToList();
            }

            if (priceBands == null || priceBands.Count == 0)
            {
                //if no material item band prices then try the price price bands (this bit was in the old wbi)
                if (orderProductPrice != null)
                {
                    //no cumulative and no product price bands so just return the order price
                    return new PriceHelper.ProductPrice(orderProductPrice, orderProductPrice, null);
                }

                if (priceId != null)
                {
                    //if no material item band prices then try the price price bands
                    priceBands = dc.PriceBandings.Where(x => x.PriceId == priceId && x.Deleted == false).ToList();
                }
                else
                {
                    return null;
                }
            }
            //need to look at the cumulative tank quantity to find the correct product price
            if (priceBands != null && priceBands.Count != 0)
            {
                // The accumulated quantity comes from the order item's transactions first, and
                // from the address/account total when that gives null.
                if (materialOrderItemId != null) CurrentQuantity = GetCurrentMaterialOrderItemQuantityForPriceBand(materialOrderItemId, priceId, jobDate, dc);
                if (CurrentQuantity == null)
                {
                    CurrentQuantity = PriceHelper.GetCurrentAddressAccountQuantityForPriceBand(priceId, jobDate, dc);
                }

                // Bounds are inclusive at both ends, so a quantity on a shared boundary takes
                // whichever band comes first in the list. Example: bands 0–100 and 100–500 with
                // quantity 100 take the one listed first. A null quantity matches no band.
                PriceBanding band = priceBands.Where(x => x.FromQuantity <= CurrentQuantity && x.ToQuantity >= CurrentQuantity).FirstOrDefault();
                if (band != null)
                {
                    price = new PriceHelper.ProductPrice(band.CashPrice, band.AccountPrice, band.Id);
                }
            }

            // When no band matched, the order price is used if there is one; otherwise the cash
            // and account prices are read from the price record, which may give null.
            if (price == null)
            {
                if (orderProductPrice != null)
                {
                    price = new PriceHelper.ProductPrice(orderProductPrice, orderProductPrice, null);
                }
                else
                {
                    price = dc.Prices.Where(x => x.Id == priceId).Select(x => new PriceHelper.ProductPrice()
                    {
                        Cash = x.PriceCash,
                        Account = x.PriceAccount
                    }).FirstOrDefault();
                }
            }
            return price;
        }

        /// <summary>
        /// Get the quantity for a certain material order item Id and material price Id.
        /// </summary>
        public static decimal? GetCurrentMaterialOrderItemQuantityForPriceBand(long? materialOrderItemId, int? priceId, DateTime? jobDate, ZalroniaDataContext dc)
        {
            // Returns null when no counted transactions exist, which makes GetProductBandPrice
            // fall back to the address/account quantity.
            decimal? totalQuantity = null;

            DateTime? FromDate = null;
            // Defaults to true, in which case transactions from every order count towards the band
            // quantity, not just this order's.
            bool ConsiderAllTransactionsForPriceBanding = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceconsideralltransactionsforpricebanding", dc), true);

            int? bandingPeriodId = dc.PriceBandings.Where(x => x.MaterialOrderItemId == materialOrderItemId && x.Deleted == false).Select(x => x.BandingPeriodId).FirstOrDefault();
            if (bandingPeriodId != null)
            {
                // The period id is parsed into PriceBandingPeriod. Only Monthly and Annually set a
                // start date; other periods leave FromDate null.
                switch ((PriceBandingPeriod)System.Enum.Parse(typeof(PriceBandingPeriod), Convert.ToString(bandingPeriodId)))
                {
                    case PriceBandingPeriod.Monthly:
                        if (jobDate != null)
                        {
                            // Moves back to the first of the month while keeping the time of day.
                            // Example: day 17 means AddDays(-17 + 1), so 16 days back to the 1st.
                            FromDate = ((DateTime)jobDate).AddDays(-Convert.ToDouble(((DateTime)jobDate).Day) + 1);
                        }
                        else
                        {
                            FromDate = (DateTime.Today).AddDays(-Convert.ToDouble(DateTime.Today.Day) + 1);
                        }

                        break;
                    case PriceBandingPeriod.Annually:
                        if (jobDate != null)
                        {
                            // Builds the first of January of the job's year by parsing text, so
                            // the result depends on the current culture's date parsing.
                            FromDate = Convert.ToDateTime("01 Jan " + ((DateTime)jobDate).Year.ToString());
                        }
                        else
                        {
                            FromDate = Convert.ToDateTime("01 Jan " + DateTime.Today.Year.ToString());
                        }
                        break;
                }

                // The unit code is empty when the item has no unit or the unit has no code.
                // Transactions are then matched on their upper-cased unit code against it.
                var itemDetails = dc.MaterialOrderItems.Where(x => x.Id == materialOrderItemId).Select(x => new { x.MaterialOrderId, x.ProductId, UnitCode = x.UnitId.HasValue ? (x.UnitOfSale.Code == null ? string.Empty : x.UnitOfSale.Code) : string.Empty, x.OutletId }).FirstOrDefault();

                if (itemDetails != null)
                {
                    //replaced the transaction secondary item with the primary item
                    var items = dc.TransactionItems.Where(x => x.Deleted == false &&
                                                                    (ConsiderAllTransactionsForPriceBanding ? true : x.Transaction.MaterialOrderId == itemDetails.MaterialOrderId) &&
                                                                    x.Transaction.Deleted == false &&
                                                                    x.ProductId == itemDetails.ProductId &&
                                                                    x.UnitOfSaleCode != null &&
                                                                    x.UnitOfSaleCode.ToUpper() == itemDetails.UnitCode &&
                                                                    x.Transaction.EventTimestamp >= FromDate &&
                                                                    (x.Transaction.AccountId.HasValue && x.Transaction.Account.Internal == false));

                    // Non-refund rows add their Quantity. Refund rows add their CreditedQuantity
                    // only when CreditingType is 0, and add 0 otherwise.
                    var quantities = items.Select(x => x.Transaction.EventTypeId != (int)BookingEventType.Refund ? x.Quantity ?? 0 : (x.CreditingType == 0 ? x.CreditedQuantity ?? 0 : 0));

                    if (quantities != null && quantities.Count() > 0)
                    {
                        totalQuantity = quantities.Sum();
                    }
                }
            }
            else
            {
                // Bands without a period id use the total accumulated for the address and account
                // on the price.
                totalQuantity = PriceHelper.GetCurrentAddressAccountQuantityForPriceBand(priceId, jobDate, dc);
            }
            return totalQuantity;
        }

        /// <summary>
        /// Update the price bands material order item Id by joining search on the temp key column
        /// </summary>
        public static void UpdatePriceBandMaterialOrderItemIdFromTempKey(long itemId, Guid tempKey, ZalroniaDataContext dc)
        {
            // Moves bands created under a temporary key onto the saved order item and clears the
            // key, so each band is claimed only once.
            foreach (PriceBanding p in dc.PriceBandings.Where(x => x.TempKey == tempKey && x.Deleted == false))
            {
                p.MaterialOrderItemId = itemId;
                p.TempKey = null;
            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Update the price bands trade contract item Id by joining search on the temp key column. For materials there's only one contract per order item but the contract items 
        /// contain a foreign key to the material order item
        /// </summary>
        public static void UpdatePriceBandTradeContractItemIdFromTempKey(int itemId, Guid tempKey, ZalroniaDataContext dc)
        {
            // Sets the contract item id but keeps TempKey, so
            // UpdatePriceBandMaterialOrderItemIdFromTempKey can still find the same bands later.
            foreach (PriceBanding p in dc.PriceBandings.Where(x => x.TempKey == tempKey && x.Deleted == false))
            {
                p.TradeContractItemId = itemId;
            }
            dc.SubmitChanges();
        }
        #endregion
        /// <summary>
        /// Calculate material dispatch cost
        /// </summary>
        /// <param name="jobItems">list of material job items</param>
        /// <param name="dc">data base object</param> 
        public static MaterialPriceHelper.CalculateCostOut CalculateDispatchCost(List<MaterialJobHelper.JobItem> jobItems, ZalroniaDataContext dc)
        {
            // Builds inputs carrying only the order item id, the quantity and a LoadSize of 20, so
            // each line is priced from its order item or a lookup through GetMaterialPrices. The
            // cost is flagged as min/max adjusted when any line was. An exception puts its message
            // in Comments and returns whatever was filled.
            MaterialPriceHelper.PriceQueryOutput output = null;
            MaterialPriceHelper.CalculateCostOut calculateCostOut = new MaterialPriceHelper.CalculateCostOut();
            try
            {
                List<MaterialPriceHelper.InputParamters> itemsList = new List<MaterialPriceHelper.InputParamters>();
                foreach (MaterialJobHelper.JobItem job in jobItems)
                {
                    MaterialPriceHelper.InputParamters inputParamt = new MaterialPriceHelper.InputParamters()
                    {
                        MaterialOrderItemId = job.MaterialOrderItemId,
                        Quantity = job.Qty.GetValueOrDefault(),
                        LoadSize = 20
                    };
                    itemsList.Add(inputParamt);
                }
                output = MaterialPriceHelper.GetMaterialPrices(itemsList, dc);
                if (output != null)
                {
                    foreach (MaterialPriceHelper.PriceOutputItem item in output.PriceItems)
                    {
                        if (item.MinMaxPriceAdjusted)
                        {
                            calculateCostOut.MinMaxPriceAdjusted = true;
                        }
                    }
                    calculateCostOut.Nett = output.Net;
                    calculateCostOut.Tax = output.Tax;
                    calculateCostOut.Vatt = output.Vat;
                    calculateCostOut.PriceItems = output.PriceItems;
                }
            }
            catch (Exception ex)
            {
                calculateCostOut.Comments = ex.Message;
            }
            return calculateCostOut;
        }
    }
}
