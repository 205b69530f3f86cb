/*
 * Carries product records as a list. The wrapper holds ProductData entries with an id, code and
 * description, flags, ordering, a quantity threshold and default unit-of-sale fields, all as plain
 * values. Most flags and numbers are nullable, so null is a third state that differs from false or
 * zero.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Products the handhelds can record.
    /// </summary>
    public class Zalronia_ProductList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_ProductList()
        {
            Products = new List<ProductData>();
        }

        public List<ProductData> Products { get; set; }
    }

    public class ProductData
    {
        public int ProductId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool? WasteType { get; set; }
        public bool? ProductComponent { get; set; }
        public bool? BulkyItem { get; set; }
        public decimal? SignatureIfCollectedGreaterThanQty { get; set; }
        public int? Order { get; set; }
        public decimal? Multiple { get; set; }
        public int? EWCCodeId { get; set; }
        public string EWCCode { get; set; }
        public bool? StockControl { get; set; }
        public bool? Container { get; set; }
        public bool? RequiresContainerNo { get; set; }
        /// <summary>
        /// Unlike the nullable flags, HideOnHandheld and Deleted are plain bools that default to
        /// false when not set.
        /// </summary>
        public bool HideOnHandheld { get; set; }
        public int? DefaultUnitOfSaleId { get; set; }
        public string DefaultUnitOfSaleCode { get; set; }
        public string DefaultUnitOfSaleDescription { get; set; }
    }
}
