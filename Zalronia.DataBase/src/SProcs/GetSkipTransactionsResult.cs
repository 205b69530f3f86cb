/*
 * Holds one skip transaction row as plain auto-properties with no behaviour. It covers account and
 * address details, invoice data, nominal codes, weights and charge values.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetSkipTransactionsResult
    {
        public string AccountAddressLine1 { get; set; }
        public string AccountAddressLine2 { get; set; }
        public string AccountAddressLine3 { get; set; }
        public string AccountAddressLine4 { get; set; }
        public string AccountAddressPostcode { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AddressLine4 { get; set; }
        public string AddressName { get; set; }
        public string AddressNo { get; set; }
        public string AddressPostcode { get; set; }
        public string Area { get; set; }
        public System.Nullable<System.DateTime> DateIn { get; set; }
        /// <summary>
        /// DispCValue, DispC_PTValue and DispRValue are independent nullable decimals, each null
        /// when the row has no value.
        /// </summary>
        public System.Nullable<decimal> DispCValue { get; set; }
        public System.Nullable<decimal> DispC_PTValue { get; set; }
        public System.Nullable<decimal> DispRValue { get; set; }
        public string EwcCode { get; set; }
        public System.Nullable<System.DateTime> InvoiceDate { get; set; }
        /// <summary>
        /// InvoiceNo is a nullable long, wider than the int ids elsewhere in the row.
        /// </summary>
        public System.Nullable<long> InvoiceNo { get; set; }
        public System.Nullable<decimal> NetValue { get; set; }
        public System.Nullable<decimal> NetWeight { get; set; }
        public string NominalAccCode { get; set; }
        public string NominalCostCode { get; set; }
        public string NominalDeptCode { get; set; }
        public string Outlet { get; set; }
        public System.Nullable<decimal> PPUValue { get; set; }
        public System.Nullable<int> PaymentType { get; set; }
        /// <summary>
        /// Posted is text rather than a bool, so reading it means comparing strings.
        /// </summary>
        public string Posted { get; set; }
        public string Product { get; set; }
        public System.Nullable<decimal> Quantity { get; set; }
        public string Rep { get; set; }
        /// <summary>
        /// The row carries both a numeric TicketId and a text TicketNo.
        /// </summary>
        public System.Nullable<int> TicketId { get; set; }
        public string TicketNo { get; set; }
        public string TipOutletCode { get; set; }
        public string TippedProduct { get; set; }
        public System.Nullable<decimal> TonnageCharge { get; set; }
        public System.Nullable<decimal> TonnageMin { get; set; }
        public System.Nullable<decimal> TonnageOver { get; set; }
        /// <summary>
        /// Spelled UnitofSale with a lower-case "of", unlike UnitOfSale in other result types, and
        /// must be used as written.
        /// </summary>
        public string UnitofSale { get; set; }
        public string Vehicle { get; set; }
        public System.Nullable<int> VehicleId { get; set; }
        public string WasteType { get; set; }
        public string Zone { get; set; }
    }
}
