using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaSite
{
    /// <summary>
    /// The material order items a ZalroniaSite handheld can write tickets against.
    /// </summary>
    public class Zalronia_ZalroniaSite_MaterialOrderItemList
    {
        public Zalronia_ZalroniaSite_MaterialOrderItemList()
        {
            MaterialOrderItems = new List<MaterialOrderItemData>();
        }

        /// <summary>
        /// Set when the list holds the items of one order only, which then replace that order's
        /// items on the device. Null when it holds every current order.
        /// </summary>
        public long? MaterialOrderId { get; set; }

        public List<MaterialOrderItemData> MaterialOrderItems { get; set; }
    }

    public class MaterialOrderItemData
    {
        public long MaterialOrderItemId { get; set; }
        public long MaterialOrderId { get; set; }
        public string OrderNo { get; set; }
        public string CustomerOrderNo { get; set; }

        public int? AccountId { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public string DeliveryAddressName { get; set; }

        public int? OutletId { get; set; }
        public string OutletCode { get; set; }
        public int? LocationId { get; set; }

        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public decimal? QtyReqd { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
