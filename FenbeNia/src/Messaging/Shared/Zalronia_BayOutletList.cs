/*
 * Carries bay-to-outlet links in one message; the constructor starts the list empty, and each
 * BayOutletData pairs one BayId with one OutletId.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Which outlets each loading bay serves.
    /// </summary>
    public class Zalronia_BayOutletList
    {
        public Zalronia_BayOutletList()
        {
            BayOutlets = new List<BayOutletData>();
        }

        public List<BayOutletData> BayOutlets { get; set; }
    }

    public class BayOutletData
    {
        public int BayId { get; set; }
        /// <summary>
        /// OutletId may be null; BayId cannot be.
        /// </summary>
        public int? OutletId { get; set; }
        public bool Deleted { get; set; }
        public string BayCode { get; set; }
        public string OutletName { get; set; }
    }
}
