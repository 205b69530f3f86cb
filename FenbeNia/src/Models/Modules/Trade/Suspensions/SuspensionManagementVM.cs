using System;
using System.Collections.Generic;

namespace FenbeNia.Models.Modules.Trade.Suspensions
{
    /// <summary>
    /// The filters, sort order and selection of the Suspension Management screen; dates are short
    /// date strings. UpdateEndDate is the new end date the screen applies to the selection.
    /// </summary>
    public class SuspensionManagementVM
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string AccountNo { get; set; }
        public string AddressNo { get; set; }
        public string ExcludedAccounts { get; set; }
        public List<int> SelectedIds { get; set; }
        public DateTime? UpdateEndDate { get; set; }
        public string SortBy { get; set; }
        public string SortDirection { get; set; }
    }

    /// <summary>
    /// One page of suspensions; Count is the number of matches before paging.
    /// </summary>
    public class SuspensionManagementDataVM
    {
        public int Count { get; set; }
        public SuspensionManagementDataItemVM[] Data { get; set; }
    }

    public class SuspensionManagementDataItemVM
    {
        public int Id { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string FromDateString
        {
            get { return FromDate.HasValue ? FromDate.Value.ToShortDateString() : ""; }
        }
        public string ToDateString
        {
            get { return ToDate.HasValue ? ToDate.Value.ToShortDateString() : ""; }
        }
        public string AccountNo { get; set; }
        public string AddressName { get; set; }
        public string TradeContractNo { get; set; }
        public string ProductCode { get; set; }
    }
}
