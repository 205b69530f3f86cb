/*
 * Holds an optional product capacity, a single-invoice flag and a ProductType value.
 */
using Zalronia.DataBase;

namespace FenbeNia.Models.Modules.Haz
{
    public class ProductInfo
    {
        public int? ProductCapacity { get; set; }

        public bool SingleInvoiceType { get; set; }
        public ProductType ProductType { get; set; }
    }
}
