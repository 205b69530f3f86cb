/*
 * View model for one hazardous order item, used by JobVM for both its waste items and its charge
 * items. It keeps the item's optional ids next to their codes and descriptions. It also holds
 * three separate nullable quantities, the price fields and outlet details.
 */
namespace FenbeNia.Models.Modules.Haz {
    public class OrderItemsVM
    {
        public OrderItemsVM()
        {
        }
        /// <summary>
        /// This is null for an item that has no stored order-item id yet.
        /// </summary>
        public int? HazOrderItemId { get; set; }
        public string Description { get; set; }
        public string BackUrl { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public int? EWCId { get; set; }
        public string EWCCode { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Qty, RemainingQty and RequestedQty are kept separately and all can be null, so none of
        /// them is worked out from the others here.
        /// </summary>
        public decimal? Qty { get; set; }
        public decimal? RemainingQty { get; set; }
        public decimal? RequestedQty { get; set; }
        /// <summary>
        /// Price and TotalPrice are not nullable, so an unset price reads as 0.
        /// </summary>
        public decimal Price { get; set; }
        public decimal TotalPrice { get; set; }
        public string No { get; set; }
        public string Reference { get; set; }
        public string Container { get; set; }
        public string UnitOfSale { get; set; }
        public int? UnitOfSaleId { get; set; }
        public string Form { get; set; }
        public string CostCentre { get; set; }
        public string ProductDescription { get; set; }
        public string UnitDescription { get; set; }
        public string EWCDescription { get; set; }
        public string ContainerDescription { get; set; }
        public string UNNumber { get; set; }
        public string PackingGroup { get; set; }
        /// <summary>
        /// JobVM keeps charge items and hazardous items in separate lists of this same type.
        /// </summary>
        public bool ChargeItem { get; set; }
        public string OutletCode { get; set; }
        public string OutletDescription { get; set; }
        public bool ChargeAutoSelect { get; set; }

    }
}
