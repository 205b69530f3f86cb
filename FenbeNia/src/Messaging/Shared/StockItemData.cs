namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// The stock held of one product in one bay, as sent in Zalronia_StockControlList.
    /// </summary>
    public class StockItemData
    {
        public int? StockItemId { get; set; }
        public int? BayId { get; set; }
        public int? LocationId { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public int? UnitOfSaleId { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public decimal? Quantity { get; set; }
        public bool? Deleted { get; set; }
    }
}
