namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    /// <summary>
    /// An extra charge on a skip ticket, such as a surcharge product, sent with the ticket.
    /// </summary>
    public class SkipTicketExtraItemData
    {
        public long? SkipTicketExtraItemId { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public int? UnitOfSaleId { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? PPU { get; set; }
        public string Reference { get; set; }
        public string LookupCode { get; set; }
    }
}
