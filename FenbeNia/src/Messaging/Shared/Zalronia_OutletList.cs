/*
 * Carries outlets in one message; the constructor starts the outlet list empty, and each
 * OutletData holds an outlet's id, code, name, address lines, location and waste details.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Outlets (tips and disposal sites), with the products and EWC codes each is restricted to.
    /// </summary>
    public class Zalronia_OutletList
    {
        public Zalronia_OutletList()
        {
            Outlets = new List<OutletData>();
        }

        public List<OutletData> Outlets { get; set; }
    }

    public class OutletData
    {
        public int OutletId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int? LocationId { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public string ActivityCode { get; set; }
        /// <summary>
        /// External is a plain bool, so it is always true or false, while SkipDisposalOutlet is
        /// nullable.
        /// </summary>
        public bool External { get; set; }
        public string WasteCode { get; set; }
        public string WasteCodeIssuedBy { get; set; }
        public bool? SkipDisposalOutlet { get; set; }
        /// <summary>
        /// OutletData has no constructor, so these id lists are null until they are assigned.
        /// </summary>
        public List<int> ProductRestrictions { get; set; }
        public List<int> EWCCodeRestrictions { get; set; }
    }
}
