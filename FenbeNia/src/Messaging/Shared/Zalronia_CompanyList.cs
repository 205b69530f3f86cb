/*
 * Carries company records as a list. The wrapper holds the companies, and each CompanyData carries
 * an id, deleted and default flags, address and contact lines, registration numbers and a nullable
 * expiry date for the waste carrier number.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// The operating companies, printed on tickets.
    /// </summary>
    public class Zalronia_CompanyList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_CompanyList()
        {
            Companies = new List<CompanyData>();
        }

        /// <summary>
        /// The setter is public, so a receiver may still assign null. The constructor guarantees
        /// only the initial empty list.
        /// </summary>
        public List<CompanyData> Companies { get; set; }
    }

    public class CompanyData
    {
        public int CompanyId { get; set; }
        /// <summary>
        /// Deleted records stay in the list as flagged entries, since nothing here filters them
        /// out.
        /// </summary>
        public bool Deleted { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public string Telephone { get; set; }
        public string AltTelephone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string RegistrationNo { get; set; }
        public string VatRegistration { get; set; }
        public string LicenceNo { get; set; }
        public string WasteCarrierNo { get; set; }
        public DateTime? WasteCarrierNoExpiry { get; set; }
        public string PermitNo { get; set; }
        public bool DefaultCompany { get; set; }
    }
}
