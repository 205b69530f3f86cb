/*
 * Prices one material line. Params carries the stored prices, quantities, rates and settings in,
 * and CalculateMaterialItem runs the product, unit, haulage, cross-hire and total steps over one
 * Result. Each step reads fields that earlier steps filled, so their order matters.
 * CalculateMaterialJobItem maps a MaterialJobItem into Params and writes the figures back.
 * ReCalculateOrderPrice builds Params from a MaterialOrderItem and runs only the unit-price and
 * total steps.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;

namespace FenbeNia.Prices
{
    public class MaterialItemPriceHelper
    {
        /// <summary>
        /// The constructor fills Settings with a default instance whose flags are false and whose
        /// DefaultLoadSize is 0. Nothing is read from the database until LoadFromDatabase is
        /// called, so callers that need the stored settings must replace or load it.
        /// </summary>
        public class Params
        {
            public Params(bool orderLevelCalculation)
            {
                OrderLevelCalculation = orderLevelCalculation;
                Settings = new Settings();
            }

            public decimal RequestedQuantity { get; set; }
            public decimal? RecordedQuantity { get; set; }
            /// <summary>
            /// The recorded quantity wins whenever it is set, even at zero. Requested 10 with
            /// recorded 8 gives 8, and recorded 0 gives 0 rather than 10.
            /// </summary>
            public decimal Quantity { get { return (RecordedQuantity != null ? (decimal)RecordedQuantity : RequestedQuantity); } }

            public decimal ProductPrice { get; set; }
            public string ProductPriceBuyOrSell { get; set; }

            public decimal HaulageSellUnitPrice { get; set; }
            public string HaulageSellCode { get; set; }

            public decimal HaulageBuyUnitPrice { get; set; }
            public string HaulageBuyCode { get; set; }

            /// <summary>
            /// Only the order-level load-size step in CalculateMaterialItem_Haulage reads this.
            /// That step fills it from DefaultLoadSize when it is null, which changes the Params
            /// object the caller passed in.
            /// </summary>
            public decimal? LoadSize { get; set; }

            public decimal VATRate { get; set; }
            public decimal TaxRate { get; set; }
            public decimal DiscountAmount { get; set; }

            public bool ProductPriceIncludesTax { get; set; }

            //cross hire pricing
            public decimal CH_ProductPrice { get; set; }
            public decimal CH_HaulageSell { get; set; }

            public PriceRecord PriceRecord { get; set; }
            public bool OrderLevelCalculation { get; set; }
            public Settings Settings { get; set; }
        }

        public class Settings
        {
            public bool PurchasingEnabled { get; set; }
            public bool CalculateHaulageSellLFromLoadSize { get; set; }
            public int DefaultLoadSize { get; set; }

            /// <summary>
            /// Missing or unreadable values fall back to false, false and a load size of 20.
            /// </summary>
            public void LoadFromDatabase(ZalroniaDataContext dc)
            {
                PurchasingEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);
                CalculateHaulageSellLFromLoadSize = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orders_calchaullnetfromdefaultloadsize", dc), false);
                DefaultLoadSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultorderloadsize", dc), 20);
            }
        }

        public class PriceRecord
        {
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }
        }

        public class Result
        {
            public bool MinMaxPriceAdjusted { get; set; }

            public decimal ProductPrice { get; set; }
            public decimal UnitPrice { get; set; }

            //cross hire pricing
            public decimal CH_UnitPrice { get; set; }


            public decimal TotalProductPrice { get; set; }
            public decimal TotalHaulageSellPrice { get; set; }
            public decimal TotalHaulageBuyPrice { get; set; }
            public decimal Tax { get; set; }
            public decimal VAT { get; set; }
            public decimal Net { get; set; }

            public decimal Gross { get { return Net + VAT; } }
        }

        /// <summary>
        /// The VAT rate is 0 when the item has no VAT code. Params is built with false, so the
        /// order-level load-size rule in CalculateMaterialItem_Haulage never applies here.
        /// </summary>
        public static void CalculateMaterialJobItem(MaterialJobItem mji, Settings settings, ZalroniaDataContext dc)
        {
            decimal? vat = null;
            if (mji.VATCode != null)
            {
                vat = VATCodeHelper.GetVatRateFromCode(mji.VATCode.Code, dc);
            }
            Params param = new Params(false)
            {
                //cross hire pricing
                CH_HaulageSell = mji.SupplierHaulSell ?? 0,
                CH_ProductPrice = mji.SupplierUnitCost ?? 0,
                HaulageBuyCode = mji.HaulageCostUnitCode,
                HaulageBuyUnitPrice = mji.HaulageCostUnitCost ?? 0,
                HaulageSellCode = Convert.ToString(mji.HaulierSellCode),
                HaulageSellUnitPrice = mji.HaulierSellUnitPrice ?? 0,
                ProductPrice = mji.ProductPrice ?? 0,
                ProductPriceBuyOrSell = Convert.ToString(mji.ProductPriceBuyOrSell),
                RequestedQuantity = mji.Qty ?? 0,
                RecordedQuantity = mji.QtyRecorded,
                TaxRate = TaxCodeHelper.GetTaxRateFromId(mji.TaxCodeId, dc) ?? 0,
                VATRate = vat ?? 0,
                ProductPriceIncludesTax = PriceHelper.GetInclusiveOfTax(mji.PriceId, mji.ProductId, dc),
                Settings = settings
            };

            // The initializer above replaced the constructor's default Settings with the argument,
            // so a null argument is caught here and stored settings are loaded instead.
            if (param.Settings == null)
            {
                param.Settings = new Settings();
                param.Settings.LoadFromDatabase(dc);
            }

            if (mji.Price != null)
            {
                param.PriceRecord = new PriceRecord()
                {
                    MinPrice = mji.Price.MinPrice,
                    MaxPrice = mji.Price.MaxPrice,
                };
            }
            var result = CalculateMaterialItem(param);
            if (result != null)
            {
                mji.ProductPrice = result.ProductPrice;
                mji.UnitPrice = result.UnitPrice;
                mji.SupplierBuy = result.CH_UnitPrice;
                mji.Nett = result.Net;
                mji.Vatt = result.VAT;
                mji.Total = result.Gross;
                // The flag is set on the parent job and never cleared here, so one clamped line
                // marks the whole job. Each clamp also writes a log entry against the item id.
                if (result.MinMaxPriceAdjusted)
                {
                    mji.MaterialJob.MinMaxPriceAdjusted = true;
                    LogHelper.Log(Zalronia.Core.LogAction.ADD, "Product price adjusted to match the Price lookup min / max total", null, null, mji.Id.ToString(), Zalronia.Core.LogType.JOB, dc);
                }
            }
        }

        /// <summary>
        /// The product step runs first because the unit price is built from the clamped product
        /// price. Haulage runs before the total because the total adds the flat haulage sell
        /// amount.
        /// </summary>
        public static Result CalculateMaterialItem(Params param)
        {
            Result result = new Result();

            CalculateMaterialItem_ProductPrice(param, result);


            result.UnitPrice = PriceHelper.GetMaterialUnitPrice(param.ProductPriceBuyOrSell, result.ProductPrice, param.HaulageSellUnitPrice, param.HaulageSellCode, param.Settings.PurchasingEnabled);


            CalculateMaterialItem_Haulage(param, result);

            CalculateMaterialItem_CrossHire(param, result);

            CalculateMaterialItem_Total(param, result);

            return result;
        }

        /// <summary>
        /// Clamps the product price so that price times quantity stays inside the linked min and
        /// max totals. Price 5, quantity 10 and MinPrice 80 gives 50 &lt; 80, so the price becomes
        /// 8. The max check runs on the raised price, so with MaxPrice 60 it drops again to 6 and
        /// the max wins.
        /// </summary>
        static void CalculateMaterialItem_ProductPrice(Params param, Result result)
        {
            result.ProductPrice = param.ProductPrice;

            // Quantity is the divisor below, so a zero or negative quantity leaves the stored
            // price unclamped.
            if (param.PriceRecord != null && param.Quantity > 0)
            {
                // A limit that IsNullOrZero reports is skipped, so zero means no limit rather than
                // a limit of zero.
                if (!param.PriceRecord.MinPrice.IsNullOrZero())
                {
                    if (result.ProductPrice * param.Quantity < param.PriceRecord.MinPrice)
                    {
                        result.ProductPrice = (decimal)(param.PriceRecord.MinPrice / param.Quantity);
                        result.MinMaxPriceAdjusted = true;
                    }
                }

                if (!param.PriceRecord.MaxPrice.IsNullOrZero())
                {
                    if (result.ProductPrice * param.Quantity > param.PriceRecord.MaxPrice)
                    {
                        result.ProductPrice = (decimal)(param.PriceRecord.MaxPrice / param.Quantity);
                        result.MinMaxPriceAdjusted = true;
                    }
                }
            }

            result.TotalProductPrice = result.ProductPrice * param.Quantity;
        }

        /// <summary>
        /// Calc the prices of the passed OrderItem
        /// </summary>
        /// <param name="orderItem"></param>
        /// <param name="quantity"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static decimal ReCalculateOrderPrice(MaterialOrderItem orderItem, decimal? quantity, ZalroniaDataContext dc)
        {
            // The quantity argument serves as both requested and recorded quantity, so null prices
            // at zero. This skips the min/max clamp, haulage and cross-hire steps, leaves
            // DiscountAmount at 0, and returns the same figure as Result.Gross.
            Result result = new Result();
            decimal? vat = null;

            if (orderItem.VatCodeId != null)
            {
                vat = VATCodeHelper.GetVatRateFromCode(orderItem.VATCode.Code, dc);
            }
            else
            {
                int? supplierVatCodeId = null;
                if (orderItem.MaterialOrder.SupplierId != null)
                    supplierVatCodeId = orderItem.MaterialOrder.Supplier.VatCodeId;

                decimal? defaultVatRate = null;
                string defaultVatRateString = SettingsHelper.LoadSetting("invoicedefaultvatrate", dc);
                if (!String.IsNullOrEmpty(defaultVatRateString))
                {
                    defaultVatRate = Convert.ToDecimal(defaultVatRateString);
                }

                vat = VATCodeHelper.GetVATRate(orderItem.MaterialOrder.Address.VATCodeId, orderItem.Product.VATCodeId, supplierVatCodeId, DateTime.Now, defaultVatRate, dc);
            }

            Params param = new Params(false)
            {
                //cross hire pricing
                CH_HaulageSell = orderItem.SupplierHaulSell ?? 0,
                CH_ProductPrice = orderItem.SupplierUnitCost ?? 0,
                HaulageBuyCode = orderItem.HaulierCostCode.ToDefaultedString(""),
                HaulageBuyUnitPrice = orderItem.HaulierSell ?? 0,
                HaulageSellCode = Convert.ToString(orderItem.HaulierSellCode),
                HaulageSellUnitPrice = orderItem.HaulierUnitSell ?? 0,
                ProductPrice = orderItem.ProductPrice ?? 0,
                ProductPriceBuyOrSell = Convert.ToString(orderItem.ProductPriceBuyOrSell),
                RequestedQuantity = quantity ?? 0,
                RecordedQuantity = quantity,
                TaxRate = TaxCodeHelper.GetTaxRateFromId(orderItem.TaxCodeId, dc) ?? 0,
                VATRate = vat ?? 0,
                ProductPriceIncludesTax = PriceHelper.GetInclusiveOfTax(orderItem.PriceId, orderItem.ProductId, dc),
                Settings = null
            };

            // Settings was set to null just above, so this always runs and each call reads the
            // settings from the database.
            if (param.Settings == null)
            {
                param.Settings = new Settings();
                param.Settings.LoadFromDatabase(dc);
            }

            result.UnitPrice = PriceHelper.GetMaterialUnitPrice(param.ProductPriceBuyOrSell, param.ProductPrice, param.HaulageSellUnitPrice, param.HaulageSellCode, param.Settings.PurchasingEnabled);

            CalculateMaterialItem_Total(param, result);

            return result.Net + result.VAT;
        }

        /// <summary>
        /// A haulage code of "L" makes the unit price a flat amount for the line, and any other
        /// code multiplies it by quantity. A unit price of 30 with quantity 10 gives 300, or 30
        /// under "L".
        /// </summary>
        private static void CalculateMaterialItem_Haulage(Params param, Result result)
        {
            if (param.HaulageSellCode != "L")
            {
                result.TotalHaulageSellPrice = param.HaulageSellUnitPrice * param.Quantity;
            }
            else
            {
                result.TotalHaulageSellPrice = param.HaulageSellUnitPrice;
            }

            if (param.HaulageBuyCode != "L")
            {
                result.TotalHaulageBuyPrice = param.HaulageBuyUnitPrice * param.Quantity;
            }
            else
            {
                result.TotalHaulageBuyPrice = param.HaulageBuyUnitPrice;
            }

            // For order-level calculations with the setting on, a flat "L" price is charged once
            // per load. Quantity 45 with load size 20 gives Ceiling(2.25) = 3 loads, so a flat 30
            // becomes 90. At or below one load the flat price stays.
            if (param.OrderLevelCalculation && param.Settings.CalculateHaulageSellLFromLoadSize && param.Quantity != 0)
            {
                if (param.LoadSize == null)
                {
                    param.LoadSize = (decimal?)param.Settings.DefaultLoadSize;
                }

                // A default load size of 0 leaves LoadSize at zero, which this check skips before
                // the division.
                if (!param.LoadSize.IsNullOrZero() && param.Quantity > param.LoadSize)
                {
                    decimal quantityMultiplier = Math.Ceiling((decimal)(param.Quantity / param.LoadSize));

                    if (param.HaulageSellCode == "L")
                    {
                        result.TotalHaulageSellPrice = param.HaulageSellUnitPrice * quantityMultiplier;
                    }

                    if (param.HaulageBuyCode == "L")
                    {
                        result.TotalHaulageBuyPrice = param.HaulageBuyUnitPrice * quantityMultiplier;
                    }
                }
            }
        }

        /// <summary>
        /// Supplier unit cost plus per-unit supplier haulage, e.g. 12 + 3 = 15. Under a flat "L"
        /// sell code the haulage is left out.
        /// </summary>
        private static void CalculateMaterialItem_CrossHire(Params param, Result result)
        {
            if (param.HaulageSellCode != "L")
            {
                result.CH_UnitPrice = param.CH_ProductPrice + param.CH_HaulageSell;
            }
            else
            {
                result.CH_UnitPrice = param.CH_ProductPrice;
            }
        }

        /// <summary>
        /// Net is unit price times quantity, plus tax, less discount, plus the haulage total only
        /// when the sell code is "L". TotalProductPrice is not used here.
        /// </summary>
        private static void CalculateMaterialItem_Total(Params param, Result result)
        {
            // Tax works as a per-unit amount: a rate of 2.5 on quantity 3 gives 7.50. It stays 0
            // when the price includes tax or the buy/sell flag is "B".
            if (!param.ProductPriceIncludesTax && param.ProductPriceBuyOrSell != "B")
            {
                result.Tax = Math.Round(Convert.ToDecimal(param.TaxRate * param.Quantity), 2, MidpointRounding.AwayFromZero);
            }

            result.Net = result.UnitPrice * param.Quantity;
            result.Net += result.Tax;
            result.Net -= param.DiscountAmount;

            if (param.HaulageSellCode == "L")
            {
                result.Net += result.TotalHaulageSellPrice;
            }

            // VATRate is a percentage of Net, rounded to two decimals half away from zero: Net 200
            // at 20 gives 40.00.
            if (param.VATRate > 0)
            {
                result.VAT = Math.Round(Convert.ToDecimal((result.Net / 100) * param.VATRate), 2, MidpointRounding.AwayFromZero);
            }
        }

    }
}
