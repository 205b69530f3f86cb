/*
 * Carries the quantity figures for one hazardous order item, optionally tied to a skip job by its
 * nullable id.
 */
namespace FenbeNia.Models.Modules.Haz {
    public class HazOrderItemQuantity
    {
        public HazOrderItemQuantity() { }

        public int HazOrderItemId { get; set; }
        public decimal Qty { get; set; }
        public long? SkipJobId { get; set; }
        public string UnitOfSaleCode { get; set; }
        public decimal RequestedQty { get; set; }
    }
}
