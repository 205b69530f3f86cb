/*
 * Carries one skip order as settable properties: requester and site contacts, site address,
 * product and waste codes, timing, account links and notification flags. No member validates or
 * derives anything.
 */
using System;

namespace LanbeZo
{
    public class SmallSkipOrder
    {
        public DateTime LastEdited { get; set; }
        public long SkipOrderId { get; set; }
        public string RequestedByName { get; set; }
        public string RequestedByTel { get; set; }
        public string RequestedByEmail { get; set; }
        public string SiteContactName { get; set; }
        public string SiteContactTel { get; set; }
        public string SiteContactEmail { get; set; }
        public string CustomerOrderNumber { get; set; }
        /// <summary>
        /// Expires is a string, not a date, so comparing it with OrderDate needs parsing first.
        /// </summary>
        public string Expires { get; set; }
        public string SiteName { get; set; }
        public string SiteAddress1 { get; set; }
        public string SiteAddress2 { get; set; }
        public string SiteAddress3 { get; set; }
        public string SiteTown { get; set; }
        public string SitePostcode { get; set; }
        public string ProductCode { get; set; }
        public string WasteTypeCode { get; set; }
        /// <summary>
        /// OrderDate is a non-nullable DateTime that reads DateTime.MinValue when unset, while the
        /// time of day is kept separately in the OrderTime string.
        /// </summary>
        public DateTime OrderDate { get; set; }
        public string OrderTime { get; set; }
        public string SkipLocation { get; set; }
        public string PermitRef { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// ZalroniaAccountId is long while AccountId is int, and the two identify the account in
        /// different systems.
        /// </summary>
        public long ZalroniaAccountId { get; set; }
        public int AccountId { get; set; }
        /// <summary>
        /// AddressId and PortalAddressId are separate non-nullable ints, both reading 0 when unset,
        /// and NewAddress is only a flag beside them.
        /// </summary>
        public int AddressId { get; set; }
        public bool NewAddress { get; set; }
        public int PortalAddressId { get; set; }
        public string AccountName { get; set; }
        public string OrderNumber { get; set; }
        public string OrderLink { get; set; }
        public bool SendEmail { get; set; }
        public bool SendSMS { get; set; }
    }
}
