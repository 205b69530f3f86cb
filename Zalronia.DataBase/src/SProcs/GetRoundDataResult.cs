/*
 * Holds one row of round data as plain auto-properties with no behaviour; values are copied in and
 * read out unchanged.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetRoundDataResult
    {
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// Kept as an int rather than a bool, so any integer the row carries is held as is.
        /// </summary>
        public int AccountOnStop { get; set; }
        public System.Nullable<int> AddressId { get; set; }
        public string Brooker { get; set; }
        public string County { get; set; }
        public string Frequency { get; set; }
        /// <summary>
        /// A non-nullable decimal, so an unset value reads as 0 and cannot be told apart from a
        /// real zero.
        /// </summary>
        public decimal HasCost { get; set; }
        /// <summary>
        /// InSusp, InSuspCombined and InSuspDays are nullable ints, where null marks a missing
        /// value.
        /// </summary>
        public System.Nullable<int> InSusp { get; set; }
        public System.Nullable<int> InSuspCombined { get; set; }
        public System.Nullable<int> InSuspDays { get; set; }
        public System.Nullable<int> InvoiceType { get; set; }
        public string KeyCustomer { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// A plain bool, false unless set.
        /// </summary>
        public bool OneOff { get; set; }
        /// <summary>
        /// A nullable int, so code that sorts on Order must decide where null values go.
        /// </summary>
        public System.Nullable<int> Order { get; set; }
        public string Postcode { get; set; }
        public string Product { get; set; }
        public System.Nullable<int> ProductCompleteCountOut { get; set; }
        public System.Nullable<int> ProductId { get; set; }
        public System.Nullable<int> ProductToCompleteActual { get; set; }
        public System.Nullable<int> RoundId { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
        public string Town { get; set; }
        public System.Nullable<int> TradeContractId { get; set; }
        public System.Nullable<int> TradeContractItemId { get; set; }
        public string UnitOfSale { get; set; }
        public string UnitOfSaleDesc { get; set; }
        public System.Nullable<int> VisitsPerFreq { get; set; }
        public string WasteCode { get; set; }
        public string WasteDescription { get; set; }
        public System.Nullable<int> WasteTypeId { get; set; }
    }
}
