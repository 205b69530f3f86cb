/*
 * Carries address records in one message: the wrapper's list holds one AddressData per address,
 * keyed by AddressId, with a Deleted flag and the address lines, postcode and status flags.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Addresses for the handhelds, sent in batches of at most 1000 at device init.
    /// </summary>
    public class Zalronia_AddressList
    {
        /// <summary>
        /// The list starts empty, so items can be added straight away; the public setter can still
        /// replace it or set it to null.
        /// </summary>
        public Zalronia_AddressList()
        {
            Addresses = new List<AddressData>();
        }

        public List<AddressData> Addresses { get; set; }
    }

    public class AddressData
    {
        public int AddressId { get; set; }
        public bool Deleted { get; set; }
        public string AddressNo { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public int? AccountId { get; set; }
        public bool? Live { get; set; }
        public bool? Active { get; set; }
        public bool? OnStop { get; set; }
    }
}
