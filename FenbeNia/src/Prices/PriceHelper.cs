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
            public int? ProductId { get; set; }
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
        /// level it was found at (PriceLevelAddress ... PriceLevelSystem).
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
            public int Level { get; set; }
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

        public const int PriceLevelAddress = 1;
        public const int PriceLevelAccount = 2;
        public const int PriceLevelPriceGroup = 3;
        public const int PriceLevelSystem = 4;

        private readonly bool applyBandPricing;

        /// <summary>
        /// The parameters of the last lookup, as text for the price lookup log.
        /// </summary>
        public string ParametersUsed { get; private set; }

        public PriceHelper()
            : this(false)
        {
        }

        /// <summary>
        /// With applyBandPricing a price with bands gives the band that holds the job quantity.
        /// </summary>
        public PriceHelper(bool applyBandPricing)
        {
            this.applyBandPricing = applyBandPricing;
            ParametersUsed = "";
        }

        /// <summary>
        /// Looks up the current price of a product. The product, unit and supplier must match;
        /// outlet, zone, waste type and container match where the price names one and a price
        /// naming them comes before one that does not. With CheckOnlyAccAddValues only the price
        /// of the address (or, with no address, of the account) is looked at; otherwise account,
        /// address and price group prices of the lookup and system prices all count, the most
        /// particular first, then the latest start. No price gives null.
        /// </summary>
        public PriceResult GetProductPrice(ProductPriceArguments args, ZalroniaDataContext dc)
        {
            DateTime date = args.JobDate ?? DateTime.Now;

            ParametersUsed = string.Format("Product: {0} Unit: {1} Outlet: {2} Zone: {3} Waste type: {4} Container: {5} Account: {6} Address: {7} Price group: {8} Supplier: {9} Account/address only: {10} Date: {11} Quantity: {12}",
                args.ProductId, args.UnitId, args.OutletId, args.ZoneId, args.WasteTypeId, args.ContainerId, args.AccountId, args.AddressId,
                args.PriceGroupId, args.IsSupplierId, args.CheckOnlyAccAddValues, date, args.JobQuantity);

            var prices = dc.Prices.Where(p => !p.Deleted && p.Available != false
                && p.ProductId == args.ProductId
                && (p.SupplierId == args.IsSupplierId || (args.IsSupplierId == null && p.SupplierId == null))
                && (p.DateFrom == null || p.DateFrom <= date)
                && (p.ToDate == null || p.ToDate >= date)
                && (p.OutletId == null || p.OutletId == args.OutletId)
                && (p.ZoneId == null || p.ZoneId == args.ZoneId)
                && (p.WasteTypeId == null || p.WasteTypeId == args.WasteTypeId)
                && (p.ContainerId == null || p.ContainerId == args.ContainerId));

            if (args.UnitId.HasValue)
            {
                prices = prices.Where(p => p.UnitId == args.UnitId);
            }

            if (args.CheckOnlyAccAddValues)
            {
                if (args.AddressId.HasValue)
                {
                    prices = prices.Where(p => p.AddressId == args.AddressId);
                }
                else if (args.AccountId.HasValue)
                {
                    prices = prices.Where(p => p.AccountId == args.AccountId && p.AddressId == null);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                prices = prices.Where(p => (p.AccountId == null || p.AccountId == args.AccountId)
                    && (p.AddressId == null || p.AddressId == args.AddressId)
                    && (p.PriceGroupId == null || p.PriceGroupId == args.PriceGroupId));
            }

            Price price = prices
                .OrderByDescending(p => p.AddressId != null)
                .ThenByDescending(p => p.AccountId != null)
                .ThenByDescending(p => p.PriceGroupId != null)
                .ThenByDescending(p => p.OutletId != null)
                .ThenByDescending(p => p.ZoneId != null)
                .ThenByDescending(p => p.WasteTypeId != null)
                .ThenByDescending(p => p.ContainerId != null)
                .ThenByDescending(p => p.DateFrom)
                .ThenByDescending(p => p.Id)
                .FirstOrDefault();

            if (price == null)
            {
                return null;
            }

            var result = new PriceResult()
            {
                Id = price.Id,
                PriceCash = price.PriceCash,
                PriceAccount = price.PriceAccount,
                MinPrice = price.MinPrice,
                MaxPrice = price.MaxPrice,
                TonnageMinQty = price.TonnageMinQty,
                TonnageMaxQty = price.TonnageMaxQty,
                FlatRate = price.FlatRate,
                InclusiveOfTax = price.InclusiveOfTax,
                Level = price.AddressId.HasValue ? PriceLevelAddress : price.AccountId.HasValue ? PriceLevelAccount : price.PriceGroupId.HasValue ? PriceLevelPriceGroup : PriceLevelSystem,
                BuyOrSell = price.BuyOrSell.ToString(),
                CustomerOrderNo = price.CustomerOrderNo,
                Reference = price.TonnageSurchargeGreaterThan.HasValue ? price.TonnageSurchargeGreaterThan.ToString() : "",
                StartDate = price.DateFrom,
            };
            result.HaulageSell.PriceBand1 = price.HaulageSellBand1;
            result.HaulageSell.PriceBand2 = price.HaulageSellBand2;
            result.HaulageSell.PriceBand3 = price.HaulageSellBand3;
            result.HaulageCost.PriceBand1 = price.HaulageCostBand1;
            result.HaulageCost.PriceBand2 = price.HaulageCostBand2;
            result.HaulageCost.PriceBand3 = price.HaulageCostBand3;

            if (applyBandPricing && args.JobQuantity.HasValue)
            {
                var band = dc.PriceBandings
                    .Where(b => !b.Deleted && b.PriceId == price.Id && b.MaterialOrderItemId == null && b.TradeContractItemId == null
                        && (b.FromQuantity == null || b.FromQuantity <= args.JobQuantity)
                        && (b.ToQuantity == null || b.ToQuantity >= args.JobQuantity))
                    .OrderByDescending(b => b.FromQuantity)
                    .FirstOrDefault();
                if (band != null)
                {
                    result.PriceCash = band.CashPrice;
                    result.PriceAccount = band.AccountPrice;
                    result.PriceBandingId = band.Id;
                }
            }

            return result;
        }

        /// <summary>
        /// Which latest prices are wanted: with CashPortalPricesOnly only the cash prices open to
        /// everyone (no account, address or price group, a cash price set).
        /// </summary>
        public class LatestPricesArgs
        {
            public bool CashPortalPricesOnly { get; set; }
        }

        /// <summary>
        /// A latest price with the codes and names of what it is for, as the price lists and the
        /// price increase filters read it.
        /// </summary>
        public class LatestPrice
        {
            public int id { get; set; }
            public decimal? pricecash { get; set; }
            public decimal? priceaccount { get; set; }
            public DateTime? Start_Date { get; set; }
            public DateTime? ToDate { get; set; }
            public int? ProductId { get; set; }
            public string Product_Code { get; set; }
            public int? ProductTypeId { get; set; }
            public int? UnitId { get; set; }
            public string Unit { get; set; }
            public int? WasteTypeId { get; set; }
            public string Waste_Type { get; set; }
            public int? ZoneId { get; set; }
            public string Zone { get; set; }
            public int? OutletId { get; set; }
            public string Outlet { get; set; }
            public string Activity_Code { get; set; }
            public int? SupplierId { get; set; }
            public string Supplier { get; set; }
            public int? PriceGroupId { get; set; }
            public int? AccountId { get; set; }
            public string Acc_No { get; set; }
            public string Account_Name { get; set; }
            public bool? Broker { get; set; }
            public bool? CashSalesAc { get; set; }
            public int? AddressId { get; set; }
            public string Address_Name { get; set; }
            public string Address_Line1 { get; set; }
            public bool TonnageSurcharge { get; set; }
            public decimal? MinPrice { get; set; }
            public decimal? MaxPrice { get; set; }
            public string CustomerOrderNo { get; set; }
            public decimal? HaulageSellBand1 { get; set; }
            public decimal? HaulageSellBand2 { get; set; }
            public decimal? HaulageSellBand3 { get; set; }
            public decimal? HaulageCostBand1 { get; set; }
            public decimal? HaulageCostBand2 { get; set; }
            public decimal? HaulageCostBand3 { get; set; }
        }

        /// <summary>
        /// The prices in force now that no later started price of the same product, unit, waste
        /// type, container, zone, outlet, supplier, price group, account, address and kind
        /// (tonnage or not) replaces.
        /// </summary>
        public static IQueryable<LatestPrice> GetLatestPrices(LatestPricesArgs args, ZalroniaDataContext dc)
        {
            DateTime now = DateTime.Now;
            var current = dc.Prices.Where(p => !p.Deleted && (p.DateFrom == null || p.DateFrom <= now) && (p.ToDate == null || p.ToDate >= now));

            var latest = current.Where(p => !current.Any(n => n.Id != p.Id && n.DateFrom > p.DateFrom
                && n.ProductId == p.ProductId && n.UnitId == p.UnitId && n.WasteTypeId == p.WasteTypeId && n.ContainerId == p.ContainerId
                && n.ZoneId == p.ZoneId && n.OutletId == p.OutletId && n.SupplierId == p.SupplierId && n.PriceGroupId == p.PriceGroupId
                && n.AccountId == p.AccountId && n.AddressId == p.AddressId && n.TonnageSurcharge == p.TonnageSurcharge));

            if (args != null && args.CashPortalPricesOnly)
            {
                latest = latest.Where(p => p.AccountId == null && p.AddressId == null && p.PriceGroupId == null && p.PriceCash != null);
            }

            return latest.Select(p => new LatestPrice()
            {
                id = p.Id,
                pricecash = p.PriceCash,
                priceaccount = p.PriceAccount,
                Start_Date = p.DateFrom,
                ToDate = p.ToDate,
                ProductId = p.ProductId,
                Product_Code = p.Product == null ? null : p.Product.Code,
                ProductTypeId = p.Product == null ? null : p.Product.ProductTypeId,
                UnitId = p.UnitId,
                Unit = p.UnitOfSale == null ? null : p.UnitOfSale.Code,
                WasteTypeId = p.WasteTypeId,
                Waste_Type = dc.Products.Where(w => w.Id == p.WasteTypeId).Select(w => w.Code).FirstOrDefault(),
                ZoneId = p.ZoneId,
                Zone = p.Zone == null ? null : p.Zone.Code,
                OutletId = p.OutletId,
                Outlet = p.Outlet == null ? null : p.Outlet.Code,
                Activity_Code = p.Outlet == null || p.Outlet.ActivityCode == null ? null : p.Outlet.ActivityCode.Code,
                SupplierId = p.SupplierId,
                Supplier = p.Supplier == null ? null : p.Supplier.Code,
                PriceGroupId = p.PriceGroupId,
                AccountId = p.AccountId,
                Acc_No = p.Account == null ? null : p.Account.AccountNo,
                Account_Name = p.Account == null ? null : p.Account.Name,
                Broker = p.Account == null ? (bool?)null : p.Account.Broker,
                CashSalesAc = p.Account == null ? (bool?)null : p.Account.CashSalesAc,
                AddressId = p.AddressId,
                Address_Name = p.Address == null ? null : p.Address.Name,
                Address_Line1 = p.Address == null ? null : p.Address.Line1,
                TonnageSurcharge = p.TonnageSurcharge,
                MinPrice = p.MinPrice,
                MaxPrice = p.MaxPrice,
                CustomerOrderNo = p.CustomerOrderNo,
                HaulageSellBand1 = p.HaulageSellBand1,
                HaulageSellBand2 = p.HaulageSellBand2,
                HaulageSellBand3 = p.HaulageSellBand3,
                HaulageCostBand1 = p.HaulageCostBand1,
                HaulageCostBand2 = p.HaulageCostBand2,
                HaulageCostBand3 = p.HaulageCostBand3,
            });
        }

        /// <summary>
        /// The price of a product and unit looked up level by level: the address's price, then
        /// the account's, then the price group's and system prices; the first found is given,
        /// with the band that holds the quantity where the price has bands. None gives null.
        /// </summary>
        public static PriceResult GetPriceWithLevels(int productId, int unitId, int? outletId, int? zoneId, int? accountId, int? addressId, decimal? quantity, ZalroniaDataContext dc)
        {
            int? priceGroupId = accountId.HasValue ? dc.Accounts.Where(a => a.Id == accountId).Select(a => a.PriceGroupId).FirstOrDefault() : null;
            var helper = new PriceHelper(true);
            var args = new ProductPriceArguments()
            {
                ProductId = productId,
                UnitId = unitId,
                OutletId = outletId,
                ZoneId = zoneId,
                PriceGroupId = priceGroupId,
                JobDate = DateTime.Now,
                JobQuantity = quantity,
            };

            PriceResult result = null;
            if (addressId.HasValue)
            {
                args.AddressId = addressId;
                args.CheckOnlyAccAddValues = true;
                result = helper.GetProductPrice(args, dc);
            }
            if ((result == null || result.Id == 0) && accountId.HasValue)
            {
                args.AddressId = null;
                args.AccountId = accountId;
                args.CheckOnlyAccAddValues = true;
                result = helper.GetProductPrice(args, dc);
            }
            if (result == null || result.Id == 0)
            {
                args.AddressId = null;
                args.AccountId = null;
                args.CheckOnlyAccAddValues = false;
                result = helper.GetProductPrice(args, dc);
            }
            return result;
        }

        /// <summary>
        /// The price with this id; none gives null.
        /// </summary>
        public static Price GetPriceById(int? priceId, ZalroniaDataContext dc)
        {
            if (!priceId.HasValue)
            {
                return null;
            }
            return dc.Prices.FirstOrDefault(p => p.Id == priceId);
        }

        /// <summary>
        /// The id of a price in force on the date that has exactly these key fields and values
        /// (a null matches only an empty field), the latest started first; 0 when there is none.
        /// </summary>
        public static int? GetPrice(int? accountId, int? addressId, DateTime? date,
            decimal? haulageCostBand1, decimal? haulageCostBand2, decimal? haulageCostBand3,
            decimal? haulageSellBand1, decimal? haulageSellBand2, decimal? haulageSellBand3,
            bool inclusiveOfTax, decimal? maxPrice, decimal? minPrice, int? outletId, decimal? priceCash, decimal? priceAccount,
            int? priceGroupId, int? productId, int? supplierId, DateTime? toDate, bool tonnageSurcharge, decimal? tonnageSurchargeGreaterThan,
            int? unitId, int? wasteTypeId, int? zoneId, ZalroniaDataContext dc)
        {
            DateTime onDate = date ?? DateTime.Now;
            return dc.Prices
                .Where(p => !p.Deleted && p.AccountId == accountId && p.AddressId == addressId
                    && (p.DateFrom == null || p.DateFrom <= onDate) && (p.ToDate == null || p.ToDate >= onDate)
                    && p.HaulageCostBand1 == haulageCostBand1 && p.HaulageCostBand2 == haulageCostBand2 && p.HaulageCostBand3 == haulageCostBand3
                    && p.HaulageSellBand1 == haulageSellBand1 && p.HaulageSellBand2 == haulageSellBand2 && p.HaulageSellBand3 == haulageSellBand3
                    && p.InclusiveOfTax == inclusiveOfTax && p.MaxPrice == maxPrice && p.MinPrice == minPrice && p.OutletId == outletId
                    && p.PriceCash == priceCash && p.PriceAccount == priceAccount && p.PriceGroupId == priceGroupId && p.ProductId == productId
                    && p.SupplierId == supplierId && (toDate == null || p.ToDate == toDate) && p.TonnageSurcharge == tonnageSurcharge
                    && p.TonnageSurchargeGreaterThan == tonnageSurchargeGreaterThan && p.UnitId == unitId && p.WasteTypeId == wasteTypeId
                    && p.ZoneId == zoneId)
                .OrderByDescending(p => p.DateFrom)
                .ThenByDescending(p => p.Id)
                .Select(p => p.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// The id of the current price (started, not ended, not deleted) with exactly these key
        /// fields, the latest started first; none gives null.
        /// </summary>
        public static int? GetCurrentPriceId(int? productId, int? unitId, int? wasteTypeId, int? addressId, int? accountId, int? outletId, int? zoneId,
            int? priceGroupId = null, int? supplierId = null, char buyOrSell = 'S', ZalroniaDataContext dc = null)
        {
            DateTime now = DateTime.Now;
            return dc.Prices
                .Where(p => !p.Deleted && p.ProductId == productId && p.UnitId == unitId && p.WasteTypeId == wasteTypeId
                    && p.AddressId == addressId && p.AccountId == accountId && p.OutletId == outletId && p.ZoneId == zoneId
                    && p.PriceGroupId == priceGroupId && p.SupplierId == supplierId && p.BuyOrSell == buyOrSell
                    && (p.DateFrom == null || p.DateFrom <= now) && (p.ToDate == null || p.ToDate >= now))
                .OrderByDescending(p => p.DateFrom)
                .ThenByDescending(p => p.Id)
                .Select(p => (int?)p.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// Saves a price: the price with priceId when there is one, else a new price. Returns its id.
        /// </summary>
        public static int CreateUpdatePrice(int? priceId, DateTime startDate, decimal? priceCash, decimal? priceAccount, int? productId, int? unitId, int? wasteTypeId,
            int? addressId, int? accountId, int? outletId, int? zoneId, int? priceGroupId, int? supplierId, string user, ZalroniaDataContext dc)
        {
            return CreateUpdatePrice(priceId, startDate, priceCash, priceAccount, productId, unitId, wasteTypeId, addressId, accountId, outletId, zoneId, priceGroupId, supplierId,
                null, null, 'S', null, false, user, dc);
        }

        /// <summary>
        /// Saves a price with its buy or sell flag, tax flag and min and max prices.
        /// </summary>
        public static int CreateUpdatePrice(int? priceId, DateTime startDate, decimal? priceCash, decimal? priceAccount, int? productId, int? unitId, int? wasteTypeId,
            int? addressId, int? accountId, int? outletId, int? zoneId, char buyOrSell, bool taxInclusive, decimal? minPrice, decimal? maxPrice, string user, ZalroniaDataContext dc)
        {
            return CreateUpdatePrice(priceId, startDate, priceCash, priceAccount, productId, unitId, wasteTypeId, addressId, accountId, outletId, zoneId, null, null,
                minPrice, maxPrice, buyOrSell, null, taxInclusive, user, dc);
        }

        /// <summary>
        /// Saves a price with every field a price import gives; endDate ends the price.
        /// </summary>
        public static int CreateUpdatePrice(int? priceId, DateTime startDate, decimal? priceCash, decimal? priceAccount, int? productId, int? unitId, int? wasteTypeId,
            int? addressId, int? accountId, int? outletId, int? zoneId, int? priceGroupId, int? supplierId,
            decimal? minPrice, decimal? maxPrice, char buyOrSell, DateTime? endDate, bool taxInclusive, string user, ZalroniaDataContext dc)
        {
            Price price = priceId.HasValue ? dc.Prices.FirstOrDefault(p => p.Id == priceId) : null;
            if (price == null)
            {
                price = new Price()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Available = true,
                };
                dc.Prices.InsertOnSubmit(price);
            }

            price.DateFrom = startDate;
            price.ToDate = endDate;
            price.PriceCash = priceCash;
            price.PriceAccount = priceAccount;
            price.ProductId = productId;
            price.UnitId = unitId;
            price.WasteTypeId = wasteTypeId;
            price.AddressId = addressId;
            price.AccountId = accountId;
            price.OutletId = outletId;
            price.ZoneId = zoneId;
            price.PriceGroupId = priceGroupId;
            price.SupplierId = supplierId;
            price.MinPrice = minPrice;
            price.MaxPrice = maxPrice;
            price.BuyOrSell = buyOrSell;
            price.InclusiveOfTax = taxInclusive;
            price.LastModified = DateTime.Now;
            price.LastModifiedUser = user;
            dc.SubmitChanges();

            return price.Id;
        }

        /// <summary>
        /// Saves a price from a price import row: as the full save above, with the import's flag
        /// telling the price to create a zone charge and the product of its disposal ticket kept
        /// on the price. The price is saved as not inclusive of tax.
        /// </summary>
        public static int CreateUpdatePrice(int? priceId, DateTime startDate, decimal? priceCash, decimal? priceAccount, int? productId, int? unitId, int? wasteTypeId,
            int? addressId, int? accountId, int? outletId, int? zoneId, int? priceGroupId, int? supplierId, bool createZoneCharge,
            decimal? minPrice, decimal? maxPrice, char buyOrSell, int? disposalTicketProductId, DateTime? endDate, string user, ZalroniaDataContext dc)
        {
            int id = CreateUpdatePrice(priceId, startDate, priceCash, priceAccount, productId, unitId, wasteTypeId, addressId, accountId, outletId, zoneId, priceGroupId, supplierId,
                minPrice, maxPrice, buyOrSell, endDate, false, user, dc);

            Price price = dc.Prices.First(p => p.Id == id);
            price.CreateZoneCharge = createZoneCharge;
            price.DisposalTicketProductId = disposalTicketProductId;
            dc.SubmitChanges();

            return id;
        }

        /// <summary>
        /// Gives a price new values from startDate: the price ends at endDate (or the day before
        /// startDate) and a copy with the new values starts at startDate; with updateExisting the
        /// price itself takes the new values. A price of an excluded account or address is left
        /// as it is. Returns the id of the price saved, null when none was.
        /// </summary>
        public static int? IncreasePrice(int priceId, DateTime startDate, DateTime? endDate, decimal? priceCash, decimal? priceAccount,
            List<int> accountExclusions, List<int> addressExclusions,
            decimal? haulageSellBand1, decimal? haulageSellBand2, decimal? haulageSellBand3,
            decimal? haulageCostBand1, decimal? haulageCostBand2, decimal? haulageCostBand3,
            bool updateExisting, char buyOrSell, decimal? minPrice, decimal? maxPrice, string user, ZalroniaDataContext dc)
        {
            Price price = dc.Prices.FirstOrDefault(p => p.Id == priceId && !p.Deleted);
            if (price == null)
            {
                return null;
            }
            if ((price.AccountId.HasValue && accountExclusions != null && accountExclusions.Contains(price.AccountId.Value))
                || (price.AddressId.HasValue && addressExclusions != null && addressExclusions.Contains(price.AddressId.Value)))
            {
                return null;
            }

            Price saved = price;
            if (!updateExisting)
            {
                price.ToDate = endDate ?? startDate.Date.AddDays(-1);
                price.LastModified = DateTime.Now;
                price.LastModifiedUser = user;

                saved = new Price()
                {
                    ProductId = price.ProductId,
                    UnitId = price.UnitId,
                    AccountId = price.AccountId,
                    AddressId = price.AddressId,
                    OutletId = price.OutletId,
                    ZoneId = price.ZoneId,
                    PriceGroupId = price.PriceGroupId,
                    SupplierId = price.SupplierId,
                    WasteTypeId = price.WasteTypeId,
                    ContainerId = price.ContainerId,
                    Available = price.Available,
                    TonnageSurcharge = price.TonnageSurcharge,
                    TonnageSurchargeGreaterThan = price.TonnageSurchargeGreaterThan,
                    TonnageMinQty = price.TonnageMinQty,
                    TonnageMaxQty = price.TonnageMaxQty,
                    ExternalRef1 = price.ExternalRef1,
                    ExternalRef2 = price.ExternalRef2,
                    ExternalRef3 = price.ExternalRef3,
                    InclusiveOfTax = price.InclusiveOfTax,
                    CustomerOrderNo = price.CustomerOrderNo,
                    FlatRate = price.FlatRate,
                    Created = DateTime.Now,
                    CreatedBy = user,
                };
                dc.Prices.InsertOnSubmit(saved);
            }

            saved.DateFrom = startDate;
            if (updateExisting)
            {
                saved.ToDate = endDate;
            }
            saved.PriceCash = priceCash;
            saved.PriceAccount = priceAccount;
            saved.HaulageSellBand1 = haulageSellBand1;
            saved.HaulageSellBand2 = haulageSellBand2;
            saved.HaulageSellBand3 = haulageSellBand3;
            saved.HaulageCostBand1 = haulageCostBand1;
            saved.HaulageCostBand2 = haulageCostBand2;
            saved.HaulageCostBand3 = haulageCostBand3;
            saved.BuyOrSell = buyOrSell;
            saved.MinPrice = minPrice;
            saved.MaxPrice = maxPrice;
            saved.LastModified = DateTime.Now;
            saved.LastModifiedUser = user;
            dc.SubmitChanges();

            return saved.Id;
        }

        /// <summary>
        /// The current tonnage price (per KG) of these key fields, the latest started first; none
        /// gives null.
        /// </summary>
        public static Price GetTonnagePrice(int? productId, int? accountId, int? addressId, int? wasteTypeId, int? supplierId, int? priceGroupId, DateTime date, ZalroniaDataContext dc)
        {
            int? kgUnitId = GetKgUnitId(dc);
            return dc.Prices
                .Where(p => !p.Deleted && p.TonnageSurcharge && p.UnitId == kgUnitId && p.ProductId == productId && p.AccountId == accountId
                    && p.AddressId == addressId && p.WasteTypeId == wasteTypeId && p.SupplierId == supplierId && p.PriceGroupId == priceGroupId
                    && (p.DateFrom == null || p.DateFrom <= date) && (p.ToDate == null || p.ToDate >= date))
                .OrderByDescending(p => p.DateFrom)
                .ThenByDescending(p => p.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// The id of the current tonnage price of these key fields that already charges this value
        /// over this weight; 0 when there is none.
        /// </summary>
        public static int GetTonnagePrice(int? accountId, int? addressId, int? productId, int? wasteTypeId, int? supplierId, int? priceGroupId,
            decimal? value, decimal? overTonnes, DateTime? date, string user, ZalroniaDataContext dc)
        {
            Price price = GetTonnagePrice(productId, accountId, addressId, wasteTypeId, supplierId, priceGroupId, date ?? DateTime.Now, dc);
            if (price != null && (price.PriceAccount == value || price.PriceCash == value) && price.TonnageSurchargeGreaterThan == overTonnes)
            {
                return price.Id;
            }
            return 0;
        }

        /// <summary>
        /// Saves a tonnage price (per KG, charged over overTonnes): the price with priceId when
        /// there is one, else a new price. Returns the price saved.
        /// </summary>
        public static Price CreateUpdateTonnagePrice(int? priceId, int? accountId, int? addressId, int? productId, int? wasteTypeId, int? supplierId, int? priceGroupId,
            decimal? value, decimal? overTonnes, DateTime? startDate, decimal? minQty, decimal? maxQty, char buyOrSell, string customerOrderNo, string user, ZalroniaDataContext dc)
        {
            Price price = priceId > 0 ? dc.Prices.FirstOrDefault(p => p.Id == priceId) : null;
            if (price == null)
            {
                price = new Price()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Available = true,
                };
                dc.Prices.InsertOnSubmit(price);
            }

            price.UnitId = GetKgUnitId(dc);
            price.TonnageSurcharge = true;
            price.TonnageSurchargeGreaterThan = overTonnes;
            price.AccountId = accountId;
            price.AddressId = addressId;
            price.ProductId = productId;
            price.WasteTypeId = wasteTypeId;
            price.SupplierId = supplierId;
            price.PriceGroupId = priceGroupId;
            price.PriceCash = value;
            price.PriceAccount = value;
            price.DateFrom = startDate ?? DateTime.Today;
            price.TonnageMinQty = minQty;
            price.TonnageMaxQty = maxQty;
            price.BuyOrSell = buyOrSell;
            price.CustomerOrderNo = customerOrderNo;
            price.LastModified = DateTime.Now;
            price.LastModifiedUser = user;
            dc.SubmitChanges();

            return price;
        }

        /// <summary>
        /// Saves a tonnage price as above that also ends at endDate and is for a zone.
        /// </summary>
        public static Price CreateUpdateTonnagePrice(int? priceId, int? accountId, int? addressId, int? productId, int? wasteTypeId, int? supplierId, int? priceGroupId,
            decimal? value, decimal? overTonnes, DateTime? startDate, DateTime? endDate, decimal? minQty, decimal? maxQty, char buyOrSell, string customerOrderNo, int? zoneId,
            string user, ZalroniaDataContext dc)
        {
            Price price = CreateUpdateTonnagePrice(priceId, accountId, addressId, productId, wasteTypeId, supplierId, priceGroupId, value, overTonnes, startDate, minQty, maxQty,
                buyOrSell, customerOrderNo, user, dc);
            price.ToDate = endDate;
            price.ZoneId = zoneId;
            dc.SubmitChanges();

            return price;
        }

        /// <summary>
        /// A price band to save: the price, material order item or trade contract item it belongs
        /// to, its period, quantity range and prices. With Id the band of that id is updated.
        /// </summary>
        public class CreatePriceBandingArguments
        {
            public int? Id { get; set; }
            public int? PriceId { get; set; }
            public long? MaterialOrderItemId { get; set; }
            public int? TradeContractItemId { get; set; }
            public Zalronia.Core.PriceBandingPeriod BandingPeriod { get; set; }
            public decimal? FromQuantity { get; set; }
            public decimal? ToQuantity { get; set; }
            public decimal? AccountPrice { get; set; }
            public decimal? CashPrice { get; set; }
        }

        /// <summary>
        /// One price band as lists show it.
        /// </summary>
        public class PriceBand
        {
            public int Id { get; set; }
            public int Period { get; set; }
            public decimal? FromQuantity { get; set; }
            public decimal? ToQuantity { get; set; }
            public decimal? AccountPrice { get; set; }
            public decimal? CashPrice { get; set; }
        }

        /// <summary>
        /// Saves a price band and returns its id.
        /// </summary>
        public static int? CreateUpdatePriceBanding(CreatePriceBandingArguments args, string user, ZalroniaDataContext dc)
        {
            PriceBanding band = args.Id.HasValue ? dc.PriceBandings.FirstOrDefault(b => b.Id == args.Id) : null;
            if (band == null)
            {
                band = new PriceBanding()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                };
                dc.PriceBandings.InsertOnSubmit(band);
            }

            band.PriceId = args.PriceId;
            band.MaterialOrderItemId = args.MaterialOrderItemId;
            band.TradeContractItemId = args.TradeContractItemId;
            band.BandingPeriodId = (int)args.BandingPeriod;
            band.FromQuantity = args.FromQuantity;
            band.ToQuantity = args.ToQuantity;
            band.AccountPrice = args.AccountPrice;
            band.CashPrice = args.CashPrice;
            band.LastModified = DateTime.Now;
            band.LastModifiedBy = user;
            dc.SubmitChanges();

            return band.Id;
        }

        /// <summary>
        /// The undeleted bands of a price, material order item or trade contract item, lowest
        /// quantity first; a kind of item bands are not kept for has none.
        /// </summary>
        public static List<PriceBand> GetPriceBands(long itemId, Zalronia.Core.PriceBandingType type, ZalroniaDataContext dc)
        {
            IQueryable<PriceBanding> bands;
            switch (type)
            {
                case Zalronia.Core.PriceBandingType.Price:
                    bands = dc.PriceBandings.Where(b => b.PriceId == itemId);
                    break;
                case Zalronia.Core.PriceBandingType.MaterialOrderItem:
                    bands = dc.PriceBandings.Where(b => b.MaterialOrderItemId == itemId);
                    break;
                case Zalronia.Core.PriceBandingType.TradeContractItem:
                    bands = dc.PriceBandings.Where(b => b.TradeContractItemId == itemId);
                    break;
                default:
                    return new List<PriceBand>();
            }

            return bands.Where(b => !b.Deleted)
                .OrderBy(b => b.FromQuantity)
                .Select(b => new PriceBand()
                {
                    Id = b.Id,
                    Period = b.BandingPeriodId ?? 0,
                    FromQuantity = b.FromQuantity,
                    ToQuantity = b.ToQuantity,
                    AccountPrice = b.AccountPrice,
                    CashPrice = b.CashPrice,
                })
                .ToList();
        }

        /// <summary>
        /// Prices a quantity over an item's bands cumulatively: each band prices the part of the
        /// quantity that falls within it (the first 10 at the first band's price, the next 10 at
        /// the second's ...). The product prices are the totals over the quantity. Without bands
        /// covering the quantity the given account and cash prices apply to all of it. The bands
        /// used are logged and their log ids added to bandLogIds.
        /// </summary>
        public static PriceBandingData GetCumulativeBandsQuantityProductPrice(Zalronia.Core.PriceBandingType type, long itemId, decimal? quantity, decimal? accountPrice, decimal? cashPrice,
            List<long> bandLogIds, string user, ZalroniaDataContext dc)
        {
            decimal qty = quantity ?? 0;
            decimal covered = 0;
            decimal accountTotal = 0;
            decimal cashTotal = 0;
            bool found = false;
            var bandsUsed = new List<PriceBandingLog>();

            foreach (var band in GetPriceBands(itemId, type, dc))
            {
                if (covered >= qty)
                {
                    break;
                }
                decimal upper = band.ToQuantity.HasValue ? Math.Min(qty, band.ToQuantity.Value) : qty;
                decimal take = upper - covered;
                if (take > 0)
                {
                    accountTotal += take * (band.AccountPrice ?? 0);
                    cashTotal += take * (band.CashPrice ?? 0);
                    covered += take;
                    found = true;
                    bandsUsed.Add(BandLog(band, take, user));
                }
            }

            if (!found)
            {
                return BandingData(accountPrice, cashPrice, qty, false, bandLogIds);
            }
            bandLogIds = SaveBandLogs(bandsUsed, bandLogIds, dc);
            if (covered < qty)
            {
                accountTotal += (qty - covered) * (accountPrice ?? 0);
                cashTotal += (qty - covered) * (cashPrice ?? 0);
            }

            return new PriceBandingData()
            {
                AccountTotal = accountTotal,
                CashTotal = cashTotal,
                AccountProductPrice = qty != 0 ? accountTotal / qty : accountPrice,
                CashProductPrice = qty != 0 ? cashTotal / qty : cashPrice,
                BandPriceFound = true,
                BandLogIds = bandLogIds ?? new List<long>(),
            };
        }

        /// <summary>
        /// Prices a quantity at the one band of an item that holds it; without such a band the
        /// given account and cash prices apply. The band used is logged and its log id added to
        /// bandLogIds.
        /// </summary>
        public static PriceBandingData GetFixedBandsQuantityProductPrice(Zalronia.Core.PriceBandingType type, long itemId, decimal? quantity, decimal? accountPrice, decimal? cashPrice,
            List<long> bandLogIds, string user, ZalroniaDataContext dc)
        {
            decimal qty = quantity ?? 0;
            var band = GetPriceBands(itemId, type, dc)
                .Where(b => (b.FromQuantity ?? 0) <= qty && (!b.ToQuantity.HasValue || b.ToQuantity.Value >= qty))
                .OrderByDescending(b => b.FromQuantity)
                .FirstOrDefault();

            if (band == null)
            {
                return BandingData(accountPrice, cashPrice, qty, false, bandLogIds);
            }
            bandLogIds = SaveBandLogs(new List<PriceBandingLog>() { BandLog(band, qty, user) }, bandLogIds, dc);
            return BandingData(band.AccountPrice, band.CashPrice, qty, true, bandLogIds);
        }

        private static PriceBandingLog BandLog(PriceBand band, decimal quantity, string user)
        {
            return new PriceBandingLog()
            {
                PriceBandingId = band.Id,
                Quantity = quantity,
                AccountPrice = band.AccountPrice,
                CashPrice = band.CashPrice,
                Created = DateTime.Now,
                CreatedBy = user,
            };
        }

        /// <summary>
        /// Saves the logs of the bands a quantity was priced at and adds their ids to the ids
        /// already gathered; the transaction item charged is linked to them later.
        /// </summary>
        private static List<long> SaveBandLogs(List<PriceBandingLog> logs, List<long> bandLogIds, ZalroniaDataContext dc)
        {
            dc.PriceBandingLogs.InsertAllOnSubmit(logs);
            dc.SubmitChanges();

            var ids = bandLogIds ?? new List<long>();
            ids.AddRange(logs.Select(l => l.Id));
            return ids;
        }

        /// <summary>
        /// Links the band logs of a banded price to the transaction item that charged it.
        /// </summary>
        public static void LinkPriceBandWithTransactionItem(long transactionItemId, List<long> bandLogIds, ZalroniaDataContext dc)
        {
            foreach (var log in dc.PriceBandingLogs.Where(l => bandLogIds.Contains(l.Id) && !l.Deleted))
            {
                log.TransactionItemId = transactionItemId;
            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Links the band a weighbridge or material job item was priced at to the transaction item
        /// made from it: the item's band log is made, or updated when the transaction item is
        /// made again. A job item priced at no band links nothing. The link is saved with the
        /// transaction item unless submitChanges is set.
        /// </summary>
        public static void LinkPriceBandWithTransactionItem(TransactionItem transactionItem, long jobItemId, Zalronia.Core.PriceBandingType type, bool submitChanges, ZalroniaDataContext dc)
        {
            int? bandId;
            switch (type)
            {
                case Zalronia.Core.PriceBandingType.WeighbridgeJobItem:
                    var weighbridgeItem = dc.WeighbridgeJobItems.FirstOrDefault(i => i.Id == jobItemId);
                    bandId = weighbridgeItem?.PriceBandingId;
                    break;
                case Zalronia.Core.PriceBandingType.MaterialJobItem:
                    var materialItem = dc.MaterialJobItems.FirstOrDefault(i => i.Id == jobItemId);
                    bandId = materialItem?.PriceBandingId;
                    break;
                default:
                    return;
            }

            PriceBanding band = bandId.HasValue ? dc.PriceBandings.FirstOrDefault(b => b.Id == bandId) : null;
            if (band == null)
            {
                return;
            }

            PriceBandingLog log = transactionItem.Id != 0
                ? dc.PriceBandingLogs.FirstOrDefault(l => l.TransactionItemId == transactionItem.Id && !l.Deleted)
                : null;
            if (log == null)
            {
                log = new PriceBandingLog()
                {
                    Created = DateTime.Now,
                    CreatedBy = transactionItem.CreatedBy ?? transactionItem.LastModifiedBy,
                };
                dc.PriceBandingLogs.InsertOnSubmit(log);
            }
            log.PriceBandingId = band.Id;
            log.Quantity = transactionItem.Quantity;
            log.AccountPrice = band.AccountPrice;
            log.CashPrice = band.CashPrice;
            log.TransactionItem = transactionItem;

            if (submitChanges)
            {
                dc.SubmitChanges();
            }
        }

        private static PriceBandingData BandingData(decimal? accountPrice, decimal? cashPrice, decimal qty, bool found, List<long> bandLogIds)
        {
            return new PriceBandingData()
            {
                AccountProductPrice = accountPrice,
                CashProductPrice = cashPrice,
                AccountTotal = accountPrice * qty,
                CashTotal = cashPrice * qty,
                BandPriceFound = found,
                BandLogIds = bandLogIds ?? new List<long>(),
            };
        }

        /// <summary>
        /// The quantity of the price's product and unit that the price's account (and address,
        /// where the price is an address price) has had since the start of the banding period
        /// of the price's bands (this month, or this year for annual bands). No price gives null.
        /// </summary>
        public static decimal? GetCurrentAddressAccountQuantityForPriceBand(int? priceId, DateTime? jobDate, ZalroniaDataContext dc)
        {
            Price price = priceId.HasValue ? dc.Prices.FirstOrDefault(p => p.Id == priceId) : null;
            if (price == null)
            {
                return null;
            }

            DateTime date = (jobDate ?? DateTime.Today).Date;
            int? bandingPeriodId = dc.PriceBandings.Where(b => b.PriceId == priceId && !b.Deleted).Select(b => b.BandingPeriodId).FirstOrDefault();
            DateTime fromDate = bandingPeriodId == (int)Zalronia.Core.PriceBandingPeriod.Annually
                ? new DateTime(date.Year, 1, 1)
                : new DateTime(date.Year, date.Month, 1);
            string unitCode = price.UnitId.HasValue ? dc.UnitOfSales.Where(u => u.Id == price.UnitId).Select(u => u.Code).FirstOrDefault() : null;

            var items = dc.TransactionItems.Where(x => !x.Deleted && !x.Transaction.Deleted
                && x.ProductId == price.ProductId
                && (unitCode == null || x.UnitOfSaleCode == unitCode)
                && x.Transaction.EventTimestamp >= fromDate
                && x.Transaction.AccountId == price.AccountId
                && (price.AddressId == null || x.Transaction.AddressId == price.AddressId));

            return items.Select(x => x.Quantity ?? 0).ToList().Sum();
        }

        private static int? GetKgUnitId(ZalroniaDataContext dc)
        {
            return dc.UnitOfSales.Where(u => u.Code == "KG" && !u.Deleted).Select(u => (int?)u.Id).FirstOrDefault();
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
