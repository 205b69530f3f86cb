using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Prices
{
    /// <summary>
    /// Price lookups for products: the arguments of a lookup, the price found, and the unit
    /// price of a material from its product and haulage prices.
    /// </summary>
    public partial class PriceHelper
    {
        /// <summary>
        /// What a product price is looked up for. IsSupplierId is the supplier whose price is
        /// wanted; with CheckOnlyAccAddValues only account and address prices are looked at.
        /// </summary>
        public class ProductPriceArguments
        {
            public int ProductId { get; set; }
            public int? UnitId { get; set; }
            public int? OutletId { get; set; }
            public int? ZoneId { get; set; }
            public int? WasteTypeId { get; set; }
            public int? ContainerId { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public int? PriceGroupId { get; set; }
            public int? IsSupplierId { get; set; }
            public bool CheckOnlyAccAddValues { get; set; }
            public DateTime? JobDate { get; set; }
            public decimal? JobQuantity { get; set; }
            public List<long> PriceBandingLogIds { get; set; }
        }

        /// <summary>
        /// Haulage prices by quantity band.
        /// </summary>
        public class HaulagePrice
        {
            public decimal? PriceBand1 { get; set; }
            public decimal? PriceBand2 { get; set; }
            public decimal? PriceBand3 { get; set; }
        }

        /// <summary>
        /// A price found by a lookup. Id is the price's id, 0 when none was found; Level is the
        /// level it was found at (account, address, outlet ...).
        /// </summary>
        public class PriceResult
        {
            public int Id { get; set; }
            public decimal? PriceCash { get; set; }
            public decimal? PriceAccount { get; set; }
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }
            public decimal? TonnageMinQty { get; set; }
            public decimal? TonnageMaxQty { get; set; }
            public bool FlatRate { get; set; }
            public bool InclusiveOfTax { get; set; }
            public string Level { get; set; }
            public string BuyOrSell { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Reference { get; set; }
            public DateTime? StartDate { get; set; }
            public int? RadialZoneId { get; set; }
            public int? PriceBandingId { get; set; }
            public PriceBandingData PriceBandingData { get; set; }
            public HaulagePrice HaulageSell { get; set; }
            public HaulagePrice HaulageCost { get; set; }

            public PriceResult()
            {
                HaulageSell = new HaulagePrice();
                HaulageCost = new HaulagePrice();
            }
        }

        /// <summary>
        /// The price of a job: the price's id, its start date, the value charged and the level
        /// the price was found at.
        /// </summary>
        public class PriceResultSmall
        {
            public int PriceId { get; set; }
            public DateTime? StartDate { get; set; }
            public decimal? Value { get; set; }
            public string PriceLevel { get; set; }
        }

        /// <summary>
        /// The product price of an order item: its cash and account prices, and the one that
        /// applies (Price) for a cash sale or an account.
        /// </summary>
        public class ProductPrice
        {
            public decimal? Cash { get; set; }
            public decimal? Account { get; set; }
            public int? PriceBandingId { get; set; }
            public bool CashSale { get; set; }
            public char? BuyOrSell { get; set; }
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }

            public decimal? Price
            {
                get { return CashSale ? Cash : Account; }
            }

            public ProductPrice()
            {
            }

            public ProductPrice(decimal? cash, decimal? account, int? priceBandingId)
            {
                Cash = cash;
                Account = account;
                PriceBandingId = priceBandingId;
            }
        }

        /// <summary>
        /// The product prices worked out from an item's price bands.
        /// </summary>
        public class PriceBandingData
        {
            public decimal? CashProductPrice { get; set; }
            public decimal? AccountProductPrice { get; set; }
            public decimal? CashTotal { get; set; }
            public decimal? AccountTotal { get; set; }
            public bool BandPriceFound { get; set; }
            public List<long> BandLogIds { get; set; }
        }

        /// <summary>
        /// An account's (and address's) prices, for the price report.
        /// </summary>
        public class PriceExportReport
        {
            public string AccountName { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressLine4 { get; set; }
            public string AddressPostcode { get; set; }
            public List<PriceExportReportItem> Prices { get; set; }

            public PriceExportReport()
            {
                Prices = new List<PriceExportReportItem>();
            }
        }

        /// <summary>
        /// One price of the price report. Location sorts the prices into the report's sections.
        /// </summary>
        public class PriceExportReportItem
        {
            public int Order { get; set; }
            public int Location { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string Unit { get; set; }
            public string Zone { get; set; }
            public string WasteType { get; set; }
            public string Outlet { get; set; }
            public string Supplier { get; set; }
            public string StartDate { get; set; }
            public decimal? AccountValue { get; set; }
            public decimal? CashValue { get; set; }
        }

        /// <summary>
        /// Whether a price is entered inclusive of tax; an unknown price counts as tax-inclusive,
        /// as an unknown product does in ProductHelper.
        /// </summary>
        public static bool GetInclusiveOfTax(int priceId, ZalroniaDataContext dc)
        {
            var price = dc.Prices.FirstOrDefault(a => a.Id == priceId);
            if (price != null)
                return price.InclusiveOfTax;
            return true;
        }

        /// <summary>
        /// Whether an item's price includes tax: the price's flag where the item has a price,
        /// otherwise the product's; an item with neither counts as tax-inclusive.
        /// </summary>
        public static bool GetInclusiveOfTax(int? priceId, int? productId, ZalroniaDataContext dc)
        {
            if (priceId.HasValue)
                return GetInclusiveOfTax(priceId.Value, dc);

            if (productId.HasValue)
            {
                var product = dc.Products.FirstOrDefault(a => a.Id == productId);
                if (product != null)
                    return product.IncluOfTax;
            }
            return true;
        }

        /// <summary>
        /// Gets the unit price of a material from its product price and haulage. Haulage priced per
        /// unit is added to the product price; haulage priced per load ('L') is charged on the load,
        /// not in the unit price. When purchasing applies and the product is bought from the
        /// customer ('B'), the product price is a rebate taken off the haulage charged.
        /// </summary>
        public static decimal GetMaterialUnitPrice(string buyOrSell, decimal productPrice, decimal haulageSellUnitPrice, string haulageSellUnitCode, bool purchasingApplicable)
        {
            decimal haulagePerUnit = haulageSellUnitCode == "L" ? 0 : haulageSellUnitPrice;

            if (purchasingApplicable && buyOrSell == "B")
            {
                return haulagePerUnit - productPrice;
            }

            return productPrice + haulagePerUnit;
        }
    }
}
