/*
 * Holds one search result row for an order as plain settable properties, with no logic or
 * validation. Every value-type property is nullable and every property starts as null, so a field
 * left unset stays null.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public class spSearchSkipOrders
    {
        public System.Nullable<long> Id { get; set; }
        /// <summary>
        /// Typed as object rather than a number or string, so any value can be assigned; readers
        /// must check its runtime type before converting it.
        /// </summary>
        public object OrderNo { get; set; }
        public System.Nullable<int> AccountId { get; set; }
        public System.Nullable<int> AddressId { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public string DeliveryAddressName { get; set; }
        public string DeliveryAddressLine1 { get; set; }
        public string DeliveryAddressPostcode { get; set; }
        public string Product { get; set; }
        public string WasteType { get; set; }
        public string Outlet { get; set; }
        public System.Nullable<System.DateTime> Created { get; set; }
        public System.Nullable<int> JobCount { get; set; }
        public System.Nullable<int> OnSite { get; set; }
        public System.Nullable<System.DateTime> LastJobDate { get; set; }
        public System.Nullable<int> LastJobType { get; set; }
        public string OutletCompanyCode { get; set; }
        public string AccountCompanyCode { get; set; }
        /// <summary>
        /// Shares Id's nullable long type, so an Id value can be stored here without conversion.
        /// </summary>
        public System.Nullable<long> CopiedFromOrderId { get; set; }
        public System.Nullable<int> ImportJobType { get; set; }
        public System.Nullable<int> OutletId { get; set; }
        public System.Nullable<int> OutletActivityId { get; set; }
    }
}
