/*
 * Carries one price row as a plain set of auto-properties, with no logic, checks or change events;
 * callers fill and read the values directly. Nullable properties can hold a missing value, while
 * the bool and char properties fall back to false and '\0' when never set.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetPricesResult
    {
        public System.Nullable<int> AccountId { get; set; }
        public System.Nullable<int> AddressId { get; set; }
        public System.Nullable<bool> AddressLive { get; set; }
        public string AddressName { get; set; }
        /// <summary>
        /// A single non-nullable char, so an unset value is '\0' rather than null.
        /// </summary>
        public char BuyOrSell { get; set; }
        /// <summary>
        /// The date range uses DateFrom and ToDate as named, and either end may be null.
        /// </summary>
        public System.Nullable<System.DateTime> DateFrom { get; set; }
        public bool FlatRate { get; set; }
        /// <summary>
        /// Three haulage cost bands and, below them, three matching sell bands are separate
        /// nullable decimals; a missing band stays null rather than zero.
        /// </summary>
        public System.Nullable<decimal> HaulageCostBand1 { get; set; }
        public System.Nullable<decimal> HaulageCostBand2 { get; set; }
        public System.Nullable<decimal> HaulageCostBand3 { get; set; }
        public System.Nullable<decimal> HaulageSellBand1 { get; set; }
        public System.Nullable<decimal> HaulageSellBand2 { get; set; }
        public System.Nullable<decimal> HaulageSellBand3 { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public System.Nullable<decimal> PriceAccount { get; set; }
        public System.Nullable<decimal> PriceCash { get; set; }
        public System.Nullable<int> PriceId { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// ProductDeleted, FlatRate and TonnageSurcharge are plain bools, so a row that never sets
        /// them reads false.
        /// </summary>
        public bool ProductDeleted { get; set; }
        public string ProductDesc { get; set; }
        public string ProductTypeCode { get; set; }
        public System.Nullable<int> SupplierId { get; set; }
        public System.Nullable<System.DateTime> ToDate { get; set; }
        public bool TonnageSurcharge { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public string WasteTypeCode { get; set; }
        public string WasteTypeDesc { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneDesc { get; set; }
    }
}
