using System;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        /// <summary>
        /// A cancelled job as the deleted jobs report lists it: when and by whom it was cancelled,
        /// its unit and price, and the cancellation type and notes.
        /// </summary>
        public class SkipJobItem
        {
            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public string UnitOfSale { get; set; }
            public string Price { get; set; }
            public string CancellationType { get; set; }
            public string CancellationNotes { get; set; }
        }

        /// <summary>
        /// A cancelled job with its order, ticket, delivery address and product.
        /// </summary>
        public class SkipJobItemFewerFields : SkipJobItem
        {
            public string OrderNo { get; set; }
            public string TicketNo { get; set; }
            public string DeliveryAddressName { get; set; }
            public string Product { get; set; }
        }
    }
}
