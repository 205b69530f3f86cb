/*
 * Holds a supplier's address, carrier and insurance details and one contact's phone numbers as
 * plain settable properties.
 */
using System;

namespace LanbeZo
{
    public class Supplier
    {
        public long SupplierId { get; set; }
        public long ZalroniaId { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string County { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public string WasteCarriersId { get; set; }
        /// <summary>
        /// WasteCarrierIdExpiry is a nullable DateTime but InsuranceExpiry is a string, so the two
        /// expiries need different handling when compared with dates.
        /// </summary>
        public DateTime? WasteCarrierIdExpiry { get; set; }
        public string Insurance { get; set; }
        public string InsuranceExpiry { get; set; }
        public string LastModifiedBy { get; set; }
        public long ContactId { get; set; }
        public string OfficeTel { get; set; }
        public string Fax { get; set; }
        public bool AccountSystemContact { get; set; }
        public bool WebCreated { get; set; }
    }
}
