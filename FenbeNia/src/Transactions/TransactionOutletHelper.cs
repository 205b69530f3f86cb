using System;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Output types of the outlet transactions report (transactions of internal outlets).
    /// </summary>
    public class TransactionOutletHelper
    {
        /// <summary>
        /// One transaction of an outlet as a report row, with the payment taken for it.
        /// </summary>
        public class TransactionOutletOut
        {
            public string TicketNo { get; set; }
            public DateTime? Date { get; set; }
            public string AccountCode { get; set; }
            public string Outlet { get; set; }
            public string Container { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public decimal? Qty { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? GrossPrice { get; set; }
            public decimal? PaymentTaken { get; set; }
            public int? PaymentType { get; set; }
        }
    }
}
