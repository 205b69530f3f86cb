using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Prices
{
    public partial class PriceHelper
    {
        /// <summary>
        /// The prices of an item worked out again, as the extra charges screen shows them.
        /// </summary>
        public class RecalculatedPrice
        {
            public decimal? ProductPrice { get; set; }
            public bool TaxInclusive { get; set; }
            public decimal? HaulBuyPrice { get; set; }
            public decimal? HaulBuyUnitPrice { get; set; }
            public decimal? HaulSellPrice { get; set; }
            public decimal? HaulSellUnitPrice { get; set; }
            public decimal? Tax { get; set; }
            public decimal? TaxLiable { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? TotalPrice { get; set; }
        }

        /// <summary>
        /// Works out an item's prices for a quantity: the product price found for the product,
        /// unit and customer (the cash price for a cash sale), the haulage unit prices of the
        /// haulier's price of the product (of the product price where the haulier has none or
        /// none is given), the tax of the product's tax code and the total without VAT, as a
        /// material job item is worked out. Haulage paid per load ('L') is charged once.
        /// </summary>
        public static RecalculatedPrice RecalculatePrice(int productId, string unitCode, DateTime? jobDate, int? addressId, int? accountId, int? outletId,
            int? zoneId, int? priceGroupId, int? supplierFromId, bool cashSale, string haulierCode, decimal quantity,
            char? haulBuyPayCode, char? haulSellPayCode, ZalroniaDataContext dc)
        {
            var args = new ProductPriceArguments()
            {
                ProductId = productId,
                UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitCode, dc, true),
                OutletId = outletId,
                ZoneId = zoneId,
                AccountId = accountId,
                AddressId = addressId,
                PriceGroupId = priceGroupId,
                IsSupplierId = supplierFromId,
                JobDate = jobDate,
                JobQuantity = quantity,
            };
            PriceResult price = new PriceHelper().GetProductPrice(args, dc);

            PriceResult haulage = price;
            int? haulierId = SupplierHelper.GetHaulierIdFromCode(haulierCode, dc);
            if (haulierId.HasValue)
            {
                args.IsSupplierId = haulierId;
                haulage = new PriceHelper().GetProductPrice(args, dc) ?? price;
            }

            var param = new MaterialItemPriceHelper.Params(false)
            {
                RequestedQuantity = quantity,
                ProductPrice = (price == null ? null : cashSale ? price.PriceCash : price.PriceAccount) ?? 0,
                ProductPriceBuyOrSell = price != null ? price.BuyOrSell : null,
                HaulageSellUnitPrice = (haulage != null ? haulage.HaulageSell.PriceBand1 : null) ?? 0,
                HaulageSellCode = Convert.ToString(haulSellPayCode),
                HaulageBuyUnitPrice = (haulage != null ? haulage.HaulageCost.PriceBand1 : null) ?? 0,
                HaulageBuyCode = Convert.ToString(haulBuyPayCode),
                ProductPriceIncludesTax = price != null ? price.InclusiveOfTax : GetInclusiveOfTax(null, productId, dc),
            };
            if (price != null)
            {
                param.PriceRecord = new MaterialItemPriceHelper.PriceRecord()
                {
                    MinPrice = price.MinPrice,
                    MaxPrice = price.MaxPrice,
                };
            }
            param.Settings.LoadFromDatabase(dc);

            int? taxCodeId = dc.Products.Where(p => p.Id == productId).Select(p => p.TaxCodeId).FirstOrDefault();
            decimal taxRate = taxCodeId.HasValue ? FinanceHelper.GetTaxRate(taxCodeId, null, jobDate ?? DateTime.Now, outletId, dc) : 0;
            param.TaxRate = taxRate;

            var result = MaterialItemPriceHelper.CalculateMaterialItem(param);

            return new RecalculatedPrice()
            {
                ProductPrice = result.ProductPrice,
                TaxInclusive = param.ProductPriceIncludesTax,
                HaulBuyPrice = result.TotalHaulageBuyPrice,
                HaulBuyUnitPrice = param.HaulageBuyUnitPrice,
                HaulSellPrice = result.TotalHaulageSellPrice,
                HaulSellUnitPrice = param.HaulageSellUnitPrice,
                Tax = result.Tax,
                TaxLiable = param.ProductPriceIncludesTax && param.ProductPriceBuyOrSell != "B" ? taxRate * quantity : 0,
                UnitPrice = result.UnitPrice,
                TotalPrice = result.Net,
            };
        }
    }
}
