/*
 * Holds one row per item as plain auto-properties with no behaviour. It covers account and
 * delivery details, external references, position, and the price and status of the last job.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class SkipsOnSiteResult
    {
        public System.Nullable<int> AccountId { get; set; }
        public string AccountName { get; set; }
        public System.Nullable<int> AddressId { get; set; }
        public string AddressNo { get; set; }
        public string Area { get; set; }
        public string ContainerNo { get; set; }
        public string DeliveryLine1 { get; set; }
        public string DeliveryName { get; set; }
        public string DeliveryPostCode { get; set; }
        public string ExtRef1 { get; set; }
        public string ExtRef2 { get; set; }
        public string ExtRef3 { get; set; }
        /// <summary>
        /// A non-nullable long, so an unset Id reads 0.
        /// </summary>
        public long Id { get; set; }
        public System.Nullable<System.DateTime> LastJobDate { get; set; }
        public System.Nullable<decimal> LastJobPrice { get; set; }
        public System.Nullable<decimal> LastJobPriceExVat { get; set; }
        /// <summary>
        /// LastJobStatus and LastJobType are non-nullable ints, reading 0 when unset.
        /// </summary>
        public int LastJobStatus { get; set; }
        public string LastJobTicketNo { get; set; }
        public int LastJobType { get; set; }
        public System.Nullable<decimal> LastJobVatAmount { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals, so a row without a position holds null in
        /// each.
        /// </summary>
        public System.Nullable<decimal> Latitude { get; set; }
        public System.Nullable<decimal> Longitude { get; set; }
        public string OrderNo { get; set; }
        public string Outlet { get; set; }
        public bool PermitRequired { get; set; }
        public string Product { get; set; }
        /// <summary>
        /// Kept as text although named as a date; no parsing is done here.
        /// </summary>
        public string RentalChargeLastDate { get; set; }
        public bool RentalChargeShow { get; set; }
        public string SalesRep { get; set; }
        public string Supplier { get; set; }
        public string WasteTypeCode { get; set; }
        public System.Nullable<int> WasteTypeId { get; set; }
    }
}
