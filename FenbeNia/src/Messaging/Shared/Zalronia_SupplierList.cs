/*
 * Carries the supplier and haulier list as a plain message: a wrapper holding a list of
 * SupplierData rows, each with the supplier's code, names, address lines, waste carriers ID, a
 * deleted flag and a haulier flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Suppliers and hauliers.
    /// </summary>
    public class Zalronia_SupplierList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_SupplierList()
        {
            Suppliers = new List<SupplierData>();
        }

        public List<SupplierData> Suppliers { get; set; }
    }

    public class SupplierData
    {
        public int SupplierId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public string WasteCarriersId { get; set; }
        /// <summary>
        /// Nullable, so a row can say yes, say no or leave the haulier flag unset.
        /// </summary>
        public bool? Haulier { get; set; }
    }
}
