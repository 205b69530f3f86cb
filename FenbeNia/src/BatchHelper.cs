using System;
using System.Collections.Generic;

namespace FenbeNia
{
    /// <summary>
    /// A ticket batch as the batch report lists it.
    /// </summary>
    public class BatchHelper
    {
        /// <summary>
        /// One batch: its number, order number and date, and the tickets it holds.
        /// </summary>
        public class BatchHeader
        {
            public BatchHeader()
            {
                Tickets = new List<BatchTicketItem>();
            }

            public int BatchId { get; set; }
            public int? BatchNo { get; set; }
            public string OrderNo { get; set; }
            public DateTime? CreatedDate { get; set; }
            public List<BatchTicketItem> Tickets { get; set; }
        }

        /// <summary>
        /// One ticket of a batch with its priced line: Nett is the product and haulage price, and
        /// SubTotal is Nett plus Tax.
        /// </summary>
        public class BatchTicketItem
        {
            public string TicketNo { get; set; }
            public string OutletCode { get; set; }
            public DateTime? TicketDate { get; set; }
            public string AccountNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string SupplierCode { get; set; }
            public string AreaCode { get; set; }
            public string ProductCode { get; set; }
            public string UnitOfSaleCode { get; set; }
            public decimal Qty { get; set; }
            public decimal ProductPrice { get; set; }
            public decimal HaulSell { get; set; }
            public decimal Nett { get; set; }
            public decimal Tax { get; set; }
            public decimal SubTotal { get; set; }
        }
    }
}
