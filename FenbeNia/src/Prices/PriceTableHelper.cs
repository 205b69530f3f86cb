/*
 * Reads price rows for a filtered grid and soft-deletes single prices. GetPrices turns the string
 * filters in Params into typed ids and dates, resolving codes through lookup helpers. It then
 * reads the selected material screen signature for a hide flag and a template number, calls the
 * data context's GetPrices query and maps each row into a RowOut inside a one-page DataList. Each
 * RowOut keeps those signature values, the raw dates and the ids privately, so its computed
 * properties can build edit, copy and create-order links when read. Options, Columns and
 * SortedColumn hold serializable grid display settings.
 */
namespace FenbeNia.Prices
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using Zalronia.DataBase;

    public class PriceTableHelper
    {
        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set, stamped with local time and
        /// the given user. An unknown id does nothing, and SingleOrDefault throws if more than one
        /// row shares the id. Changes are submitted through the caller's context, which this method
        /// does not dispose.
        /// </summary>
        public static void DeletePrice(int id, string user, ZalroniaDataContext dc)
        {
            Price p = dc.Prices.SingleOrDefault(a => a.Id == id);
            if (p != null)
            {
                p.Deleted = true;
                p.LastModified = DateTime.Now;
                p.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// A null or empty Params string leaves its filter null, and that null is passed to the
        /// query. Parse failures propagate to the caller through the catch blocks; for example,
        /// AccountId "abc" throws FormatException. The list is fully built by ToList before the
        /// context is disposed, so the returned rows do not depend on it.
        /// </summary>
        public static DataList GetPrices(Params parameters)
        {
            int? addressId = null;
            int? accountId = null;
            DateTime? fromDate = null;
            DateTime? toDate = null;
            int? productId = null;
            int? unitId = null;
            int? outletId = null;
            int? zoneId = null;
            int? wasteTypeId = null;

            try
            {
                if (!string.IsNullOrEmpty(parameters.AccountId))
                    accountId = int.Parse(parameters.AccountId);

                if (!string.IsNullOrEmpty(parameters.AddressId))
                    addressId = int.Parse(parameters.AddressId);

                // DateTime.Parse uses the current culture, so the same FromDate or ToDate string
                // can give different dates under different culture settings.
                if (!string.IsNullOrEmpty(parameters.FromDate))
                    fromDate = DateTime.Parse(parameters.FromDate);

                if (!string.IsNullOrEmpty(parameters.ToDate))
                    toDate = DateTime.Parse(parameters.ToDate);

                // Each code lookup gets its own new context, separate from the one opened below.
                if (!string.IsNullOrEmpty(parameters.ProductCode))
                    productId = ProductHelper.GetProductIdFromCode(parameters.ProductCode, new ZalroniaDataContext());

                if (!string.IsNullOrEmpty(parameters.UnitOfSaleCode))
                    unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(parameters.UnitOfSaleCode, new ZalroniaDataContext());

                if (!string.IsNullOrEmpty(parameters.OutletCode))
                    outletId = OutletHelper.GetOutletIdFromCode(parameters.OutletCode, new ZalroniaDataContext());

                if (!string.IsNullOrEmpty(parameters.ZoneCode))
                    zoneId = ZoneHelper.GetZoneIdFromCode(parameters.ZoneCode, new ZalroniaDataContext());

                if (!string.IsNullOrEmpty(parameters.WasteTypeCode))
                    wasteTypeId = ProductHelper.GetProductIdFromCode(parameters.WasteTypeCode, new ZalroniaDataContext());

                using (ZalroniaDataContext dc = new ZalroniaDataContext())
                {
                    // The first signature flagged IsSelected supplies the create-order settings
                    // for every row. With none selected, the hide flag is false and the template
                    // falls back to 3.
                    var mSig = dc.MaterialScreenSignatures.FirstOrDefault(ms => ms.IsSelected.HasValue && ms.IsSelected.Value);
                    var hideCreateOrderWhenNotLive = mSig != null && 
                        mSig.HideCreateOrderWhenNotLive.HasValue && mSig.HideCreateOrderWhenNotLive.Value;
                    var materialInputTemplate = mSig != null && mSig.MaterialInputScreenTemplate.HasValue ? mSig.MaterialInputScreenTemplate.Value : 3;

                    // The arguments are positional, so reordering them would bind values to the
                    // wrong parameters. AsEnumerable makes the Where and Select below run as LINQ
                    // to Objects. With ExcludeDeletedProducts false every row is kept; with it
                    // true, rows with ProductDeleted set are dropped. A null AddressLive counts as
                    // live. Dates are formatted as dd/MM/yyyy and prices as culture currency, and
                    // a null gives an empty string.
                    var result = dc.GetPrices(
                        addressId,
                        accountId,
                        fromDate,
                        toDate,
                        productId,
                        unitId,
                        outletId,
                        zoneId,
                        wasteTypeId,
                        parameters.Active,
                        parameters.ShowAddressPrices,
                        parameters.SortBy,
                        parameters.SortWay,
                        parameters.OnlyLatest)
                            .AsEnumerable()
                            .Where(p => !parameters.ExcludeDeletedProducts || !p.ProductDeleted)
                            .Select(p => new RowOut(

								hideCreateOrderWhenNotLive,(p.AddressLive.HasValue ? p.AddressLive.Value : true),
                                p.DateFrom,
                                p.ToDate,
                                materialInputTemplate,
                                p.AccountId.HasValue ? (long?)p.AccountId : null,
                                p.AddressId.HasValue ? (long?)p.AddressId : null)
                            {
                                ProductTypeCode = p.ProductTypeCode ?? "",
                                Id = p.PriceId.ToString(),
                                AddressId = p.AddressId.HasValue ? p.AddressId.ToString() : "",
                                AddressName = p.AddressName,
                                StartDate = string.Format("{0:dd/MM/yyyy}", p.DateFrom),
                                EndDate = string.Format("{0:dd/MM/yyyy}", p.ToDate),
                                ProductCode = p.ProductCode,
                                ProductDescription = p.ProductDesc,
                                UnitOfSaleCode = p.UnitOfSaleCode,
                                UnitOfSaleDescription = p.UnitOfSaleDescription,
                                WasteTypeCode = p.WasteTypeCode,
                                WasteTypeDescription = p.WasteTypeDesc,
                                OutletCode = p.OutletCode,
                                OutletName = p.OutletName,
                                ZoneCode = p.ZoneCode,
                                ZoneDescription = p.ZoneDesc,
                                PriceCash = string.Format("{0:C}", p.PriceCash),
                                PriceAccount = string.Format("{0:C}", p.PriceAccount),
                                SellBand1 = string.Format("{0:C}", p.HaulageSellBand1),
                                SellBand2 = string.Format("{0:C}", p.HaulageSellBand2),
                                SellBand3 = string.Format("{0:C}", p.HaulageSellBand3),
                                IsSupplier = p.SupplierId != null,
                                IsTonnage = p.TonnageSurcharge,
                                ShowEndDate = p.ToDate.HasValue,
                                EndDateIcon = (p.ToDate.HasValue && p.ToDate.Value < DateTime.Today) ? "0" : "1",
                                PriceCashValue = p.PriceCash,
                                PriceAccountValue = p.PriceAccount,
                                AccountId = p.AccountId,
                                FlatRate = p.FlatRate,
                                BuyOrSell = p.BuyOrSell,
                                HaulageSellBand1 = p.HaulageSellBand1,
                                HaulageSellBand2 = p.HaulageSellBand2,
                                HaulageSellBand3 = p.HaulageSellBand3,
                                HaulageCostBand1 = p.HaulageCostBand1,
                                HaulageCostBand2 = p.HaulageCostBand2,
                                HaulageCostBand3 = p.HaulageCostBand3
                            })
                            .ToList();

                    // No paging is applied: CurrentPage is always 1 and Count equals the number of
                    // rows returned, so 25 rows give Count 25.
                    return new DataList
                    {
                        CurrentPage = 1,
                        Data = result,
                        Count = result.Count
                    };
                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The constructor guarantees a non-null Columns, so callers can set column flags without a
        /// null check.
        /// </summary>
        [Serializable]
        public class Options
        {
            public Options()
            {
                Columns = new Columns();
            }

            /// <summary>
            /// Header texts for the three sell-band columns, which GetPrices fills as SellBand1 to
            /// SellBand3.
            /// </summary>
            public string SellBand1Title { get; set; }

            public string SellBand2Title { get; set; }

            public string SellBand3Title { get; set; }

            public bool ShowPriceColumns { get; set; }

            public bool ShowPriceFunctions { get; set; }

            public SortedColumn SortedColumn { get; set; }

            public Columns Columns { get; set; }
        }

        /// <summary>
        /// Name and Way are free strings; GetPrices takes its sort from Params.SortBy and
        /// Params.SortWay instead.
        /// </summary>
        [Serializable]
        public class SortedColumn
        {
            public string Name { get; set; }

            public string Way { get; set; }
        }

        /// <summary>
        /// One visibility flag per grid column or action. All default to false, so a new Columns
        /// hides everything until its flags are set.
        /// </summary>
        [Serializable]
        public class Columns
        {
            public bool ShowStartDate { get; set; }

            public bool ShowEndDate { get; set; }

            public bool ShowProductCode { get; set; }

            public bool ShowProductDescription { get; set; }

            public bool ShowUnit { get; set; }

            public bool ShowWasteType { get; set; }

            public bool ShowOutlet { get; set; }

            public bool ShowZone { get; set; }

            public bool ShowCash { get; set; }

            public bool ShowAccount { get; set; }

            public bool ShowSellBands { get; set; }

            public bool ShowIsTonnage { get; set; }

            public bool ShowIsSupplier { get; set; }

            public bool ShowCreateOrder { get; set; }

            public bool ShowDelete { get; set; }
        }

        /// <summary>
        /// Filter values arrive as strings and are converted in GetPrices. Active,
        /// ShowAddressPrices and OnlyLatest go straight to the query, while ExcludeDeletedProducts
        /// is applied in memory after the query returns.
        /// </summary>
        [Serializable]
        public class Params
        {
            /// <summary>
            /// Must parse as an int when non-empty, or GetPrices throws.
            /// </summary>
            public string AccountId { get; set; }

            public string AddressId { get; set; }

            public string FromDate { get; set; }

            public string ToDate { get; set; }

            public string ProductCode { get; set; }

            public string WasteTypeCode { get; set; }

            public string ZoneCode { get; set; }

            public string OutletCode { get; set; }

            public string UnitOfSaleCode { get; set; }

            public bool OnlyTonnages { get; set; }

            public bool OnlyLatest { get; set; }

            public bool Active { get; set; }

            public bool ShowAddressPrices { get; set; }

            public string SortBy { get; set; }

            public string SortWay { get; set; }

            public bool ExcludeDeletedProducts { get; set; }
        }

        /// <summary>
        /// The constructor starts Data as an empty list, so Data is non-null even before any rows
        /// are assigned.
        /// </summary>
        [Serializable]
        public class DataList
        {
            public DataList()
            {
                Data = new List<RowOut>();
            }

            public int CurrentPage { get; set; }

            public int Count { get; set; }

            public List<RowOut> Data { get; set; }
        }

        /// <summary>
        /// Flat property bag whose names mostly match the query fields used in GetPrices. Optional
        /// ids, dates and amounts are nullable, while PriceId and every flag except AddressLive are
        /// not.
        /// </summary>
        public class Data
        {
            public int? AccountId { get; set; }

            public int? AddressId { get; set; }

            public string AddressName { get; set; }

            public string OutletCode { get; set; }

            public string OutletName { get; set; }

            public string PriceGroupDesc { get; set; }

            public string ProductCode { get; set; }

            public string ProductDesc { get; set; }

            public string ProductTypeCode { get; set; }

            public int? SupplierId { get; set; }

            public int? WasteTypeId { get; set; }

            public string WasteTypeCode { get; set; }

            public string WasteTypeDesc { get; set; }

            public bool TonnageSurcharge { get; set; }

            public string ZoneCode { get; set; }

            public string ZoneDesc { get; set; }

            public string UnitOfSaleCode { get; set; }

            public bool? AddressLive { get; set; }

            public int PriceId { get; set; }

            public DateTime? DateFrom { get; set; }

            public DateTime? ToDate { get; set; }

            public decimal? PriceCash { get; set; }

            public decimal? PriceAccount { get; set; }

            public decimal? HaulageSellBand1 { get; set; }

            public decimal? HaulageSellBand2 { get; set; }

            public decimal? HaulageSellBand3 { get; set; }

            public string TonnageSurchargeGreaterThan { get; set; }

            public string UnitOfSaleDescription { get; set; }

            public decimal? Quantity { get; set; }

            public bool Dispatch { get; set; }

            public bool FlatRate { get; set; }

            public char BuyOrSell { get; set; }

            public decimal? HaulageCostBand1 { get; set; }

            public decimal? HaulageCostBand2 { get; set; }

            public decimal? HaulageCostBand3 { get; set; }
        }

        /// <summary>
        /// One display row. The formatted strings feed the grid, the Value and haulage properties
        /// keep raw numbers, and the private properties hold constructor inputs that only the URL
        /// getters and ShowCreateOrder read.
        /// </summary>
        [Serializable]
        public class RowOut
        {
            /// <summary>
            /// accountId and addressId are stored as long? for building URL query strings; the
            /// public AccountId and AddressId properties are set separately through the object
            /// initializer.
            /// </summary>
            public RowOut(bool hideCreateOrderWhenNotLive, bool addressLive, DateTime? dateFrom, DateTime? dateTo, int materialInputScreenTemplate, long? accountId, long? addressId)
            {
                this._hideCreateOrderWhenNotLive = hideCreateOrderWhenNotLive;
                this._addressLive = addressLive;
                this._dateFrom = dateFrom;
                this._toDate = dateTo;
                this._materialInputScreenTemplate = materialInputScreenTemplate;
                this._accountId = accountId;
                this._addressId = addressId;
            }

            /// <summary>
            /// The parameterless constructor leaves every flag false and every date and id unset.
            /// </summary>
            public RowOut()
            {
            }

            /// <summary>
            /// These private auto-properties are set only in the constructor. A row built with the
            /// parameterless constructor gets no address or account in its URLs and always passes
            /// the hide and date checks in ShowCreateOrder.
            /// </summary>
            private bool _hideCreateOrderWhenNotLive { get; set; }

            private bool _addressLive { get; set; }

            private DateTime? _dateFrom { get; set; }

            private DateTime? _toDate { get; set; }

            private int _materialInputScreenTemplate { get; set; }

            private long? _accountId { get; set; }

            private long? _addressId { get; set; }

            /// <summary>
            /// IsTonnage picks the tonnage or the standard edit page, and addressId and accountId
            /// are appended only when set. For example, Id "42" with address 7, no account and
            /// IsTonnage false gives the query string id=42&amp;addressId=7.
            /// </summary>
            public string EditUrl
            {
                get
                {
                    if (this.IsTonnage)
                    {
                        return string.Format("/Administration/Lookups/Prices/CreateUpdateTonnagePrice.aspx?id={0}{1}{2}", Id, _addressId.HasValue ? "&addressId=" + _addressId.ToString() : "", _accountId.HasValue ? "&accountId=" + _accountId.ToString() : "");
                    }
                    else
                    {
                        return string.Format("/Administration/Lookups/Prices/CreateUpdatePrice.aspx?id={0}{1}{2}", Id, _addressId.HasValue ? "&addressId=" + _addressId.ToString() : "", _accountId.HasValue ? "&accountId=" + _accountId.ToString() : "");
                    }
                }
            }

            /// <summary>
            /// Uses the same pages and optional ids as EditUrl, but sends the price id as
            /// copyPriceId instead of id.
            /// </summary>
            public string CopyUrl
            {
                get
                {
                    if (this.IsTonnage)
                    {
                        return string.Format("/Administration/Lookups/Prices/CreateUpdateTonnagePrice.aspx?copyPriceId={0}{1}{2}", Id, _addressId.HasValue ? "&addressId=" + _addressId.ToString() : "", _accountId.HasValue ? "&accountId=" + _accountId.ToString() : "");
                    }
                    else
                    {
                        return string.Format("/Administration/Lookups/Prices/CreateUpdatePrice.aspx?copyPriceId={0}{1}{2}", Id, _addressId.HasValue ? "&addressId=" + _addressId.ToString() : "", _accountId.HasValue ? "&accountId=" + _accountId.ToString() : "");
                    }
                }
            }

            /// <summary>
            /// This getter has a side effect: it assigns CreateOrderUrl, so CreateOrderUrl is only
            /// valid after ShowCreateOrder has been read. With the hide flag on, it returns false
            /// when the address is not live.
            /// </summary>
            public bool ShowCreateOrder
            {
                get
                {
                    // All three conditions must hold: the hide flag is off or the address is live;
                    // there is no start date or it is earlier than two months from today; there is
                    // no end date or it is later than the start of today. An end date of exactly
                    // today at midnight therefore fails.
                    if ( ( !this._hideCreateOrderWhenNotLive || _addressLive ) &&
                        ( !this._dateFrom.HasValue || this._dateFrom < DateTime.Today.AddMonths(2) ) &&
                        ( !this._toDate.HasValue || this._toDate > DateTime.Today ) 
                        )
                    {
                        // The product type is trimmed and compared case-sensitively. A blank type,
                        // or any code other than the four listed, gets the material input screen
                        // link and RMC gets a script link. SKIPS, RORO and BINS fall through to
                        // false and leave CreateOrderUrl as it was.
                        if (string.IsNullOrWhiteSpace(this.ProductTypeCode)
                            || ((this.ProductTypeCode.Trim() != "SKIPS")
                            && (this.ProductTypeCode.Trim() != "RMC")
                            && (this.ProductTypeCode.Trim() != "RORO")
                            && (this.ProductTypeCode.Trim() != "BINS")
                            )
							)
						{
                            // The template number comes from the selected signature, with 3 as the
                            // default. For example, template 3 and Id "42" give
                            // MaterialInputScreen3.aspx?priceId=42.
                            this.CreateOrderUrl = string.Format("/Modules/Material/InputScreens/MaterialInputScreen{0}.aspx?priceId={1}", _materialInputScreenTemplate, this.Id);

                            return true;
                        }
                        else if (this.ProductTypeCode.Trim() == "RMC")
                        {
                            // Id is inserted unquoted, so the script receives it as a number
                            // literal, for example createRMCOrder(42).
                            this.CreateOrderUrl = string.Format("javascript:createRMCOrder({0});", Id);

                            return true;
                        }
                    }
                    return false;
                }
            }

            public string CreateOrderUrl { get; set; }

            public string Id { get; set; }

            public string AddressId { get; set; }

            public string AddressName { get; set; }

            public string StartDate { get; set; }

            public string EndDate { get; set; }

            public string ProductCode { get; set; }

            public string ProductDescription { get; set; }

            public string ProductTypeCode { get; set; }

            public string UnitOfSaleCode { get; set; }

            public string WasteTypeCode { get; set; }

            public string WasteTypeDescription { get; set; }

            public string OutletCode { get; set; }

            public string OutletName { get; set; }

            public string ZoneCode { get; set; }

            public string ZoneDescription { get; set; }

            public string PriceCash { get; set; }

            public string PriceAccount { get; set; }

            public string SellBand1 { get; set; }

            public string SellBand2 { get; set; }

            public string SellBand3 { get; set; }

            /// <summary>
            /// Copied from TonnageSurcharge; it selects the tonnage pages in EditUrl and CopyUrl.
            /// </summary>
            public bool IsTonnage { get; set; }

            public bool IsSupplier { get; set; }

            /// <summary>
            /// GetPrices does not set this, PriceGroupDesc, AccountName,
            /// TonnageSurchargeGreaterThan, Quantity or Dispatch, so they stay at their defaults on
            /// the rows it returns.
            /// </summary>
            public string Supplier { get; set; }

            public string PriceGroupDesc { get; set; }

            public string AccountName { get; set; }

            public string TonnageSurchargeGreaterThan { get; set; }

            public string UnitOfSaleDescription { get; set; }

            public bool ShowEndDate { get; set; }

            /// <summary>
            /// "0" when the end date is before today; "1" when it is today, later or absent.
            /// </summary>
            public string EndDateIcon { get; set; }

            /// <summary>
            /// Unformatted copies of PriceCash and PriceAccount, null when the query row has no
            /// amount.
            /// </summary>
            public decimal? PriceCashValue { get; set; }

            public decimal? PriceAccountValue { get; set; }

            public int? AccountId { get; set; }

            public decimal? Quantity { get; set; }

            public bool Dispatch { get; set; }

            public bool FlatRate { get; set; }

            public char BuyOrSell { get; set; }

            /// <summary>
            /// HaulageSellBand1 to HaulageSellBand3 hold the same values as SellBand1 to SellBand3
            /// before currency formatting.
            /// </summary>
            public decimal? HaulageSellBand1 { get; set; }

            public decimal? HaulageSellBand2 { get; set; }

            public decimal? HaulageSellBand3 { get; set; }

            public decimal? HaulageCostBand1 { get; set; }

            public decimal? HaulageCostBand2 { get; set; }

            public decimal? HaulageCostBand3 { get; set; }
        }
    }
}
