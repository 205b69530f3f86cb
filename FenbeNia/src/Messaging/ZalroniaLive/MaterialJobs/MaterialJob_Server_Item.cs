/*
 * Describes one material job item as the server side holds it, as settable properties with no
 * logic. Unlike the mobile records, identifiers here are typed: item and job ids are nullable
 * longs and the job key is a nullable Guid. An unset value is therefore null rather than an empty
 * string.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Server_Item
    {
        //General propeties
        public Nullable<long> MaterialJobItemId { get; set; }       //For new
        public Nullable<long> MaterialJobId { get; set; }
        public string TicketNumber { get; set; }
        public Nullable<Guid> MaterialJobGUID { get; set; }
        public Nullable<long> TransactionId { get; set; }
        public Nullable<long> TransactionItemId { get; set; }

        //Audit
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDateTime { get; set; }

        //Item properties
        public string CustomerOrderRef { get; set; }
        public string EwcCode { get; set; }
        public string EwcDescription { get; set; }
        public Nullable<int> EWCCodeId { get; set; }
        public Nullable<decimal> PriceTotal { get; set; }
        public Nullable<decimal> NettPrice { get; set; }
        public Nullable<decimal> PriceVat { get; set; }
        public Nullable<decimal> PricePerUnit { get; set; }
        public string Product { get; set; }
        public string ProductDescription { get; set; }
        /// <summary>
        /// Not nullable, so a quantity that was never set reads as zero.
        /// </summary>
        public decimal Quantity { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public Nullable<decimal> RecalcPercentage { get; set; }
        public string VatCode { get; set; }
        public Nullable<decimal> VatRate { get; set; }
        /// <summary>
        /// These two flags are nullable and can be unknown, while IsComponent and IsBulkyItem below
        /// read as false when never set.
        /// </summary>
        public Nullable<bool> IsAWasteType { get; set; }
        public Nullable<bool> IsAggregate { get; set; }
        public bool IsComponent { get; set; }
        public bool IsBulkyItem { get; set; }
        public Nullable<long> ProductId { get; set; }
        public string ItemOrderNumber { get; set; }
    }
}
