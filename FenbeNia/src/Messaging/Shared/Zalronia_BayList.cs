/*
 * Carries loading bays in one message; the constructor starts the list empty, and each BayData
 * keys a bay by BayId with a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Loading bays for the banksman handhelds.
    /// </summary>
    public class Zalronia_BayList
    {
        public Zalronia_BayList()
        {
            Bays = new List<BayData>();
        }

        public List<BayData> Bays { get; set; }
    }

    public class BayData
    {
        public int BayId { get; set; }
        public string Code { get; set; }
        public bool Deleted { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// LocationId may be null; LocationName travels beside it.
        /// </summary>
        public int? LocationId { get; set; }
        public string LocationName { get; set; }
    }
}
