using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging
{
    /// <summary>
    /// One analysed item of a waste analysis sent by the device (Zalronia_Mobile_WasteAnalysisComplete).
    /// Weights are whole kilograms; null means not recorded.
    /// </summary>
    public class AnalysedTicketItem
    {
        public AnalysedTicketItem()
        {
            Breakdown = new List<AnalysedTicketItemBreakdown>();
        }

        public long WeighbridgeJobId { get; set; }

        public string WasteToAnalyseTicketItemGuid { get; set; }

        public Nullable<int> ProductId { get; set; }

        public string ProductDescription { get; set; }

        public Nullable<int> ContainerProductId { get; set; }

        public string ContainerProductDescription { get; set; }

        public Nullable<int> UnitOfSaleId { get; set; }

        public string UnitOfSaleDescription { get; set; }

        public Nullable<decimal> Quantity { get; set; }

        public Nullable<int> GrossWeight { get; set; }

        public Nullable<int> TareWeight { get; set; }

        public Nullable<int> NetWeight { get; set; }

        /// <summary>
        /// The share of this item that belongs to each customer address; each becomes an item of
        /// its own linked to that address.
        /// </summary>
        public List<AnalysedTicketItemBreakdown> Breakdown { get; set; }
    }

    public class AnalysedTicketItemBreakdown
    {
        public Nullable<int> AddressId { get; set; }

        public Nullable<double> Quantity { get; set; }

        public Nullable<int> GrossWeight { get; set; }

        public Nullable<int> TareWeight { get; set; }

        public Nullable<int> NetWeight { get; set; }
    }
}
