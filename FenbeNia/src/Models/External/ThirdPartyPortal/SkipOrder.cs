/*
 * Holds a third party portal's skip order as plain values. Booking lookups are referenced by code
 * (area, zone, SIC, sales rep, outlet, product, waste type, EWC) rather than by ID, and the jobs
 * to create sit in Jobs.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Models.External.ThirdPartyPortal
{
    /// <summary>
    /// A skip order as a third party portal hands it over: account, site address and contact,
    /// codes of the lookups it is booked with, prices, and the jobs to create under it.
    /// </summary>
    public class SkipOrder
    {
        public SkipOrder()
        {
            // Jobs starts empty, never null, so an order with no jobs still reads as a list.
            Jobs = new List<SkipJob>();
        }

        public string AccountNo { get; set; }
        public DateTime? Date { get; set; }
        public string OrderReference { get; set; }
        public string CustomerOrderNo { get; set; }
        public string ContactFirstname { get; set; }
        public string ContactSurname { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        /// <summary>
        /// These codes are strings with no checks here; whether each one matches a known record is
        /// not decided in this class.
        /// </summary>
        public string AreaCode { get; set; }
        public string ZoneCode { get; set; }
        public string SICCode { get; set; }
        public string SalesRepCode { get; set; }
        public string OutletCode { get; set; }
        public string ProductCode { get; set; }
        public string WasteTypeCode { get; set; }
        public string EWCCode { get; set; }
        public string Notes { get; set; }
        public string ShortNotes { get; set; }
        public string PrivateNotes { get; set; }
        /// <summary>
        /// Each price is nullable, so an unpriced service can be told apart from one priced at
        /// zero.
        /// </summary>
        public decimal? DeliveryPrice { get; set; }
        public decimal? CollectionPrice { get; set; }
        public decimal? ExchangePrice { get; set; }
        public decimal? WaitAndLoadPrice { get; set; }
        public decimal? RepositionPrice { get; set; }
        /// <summary>
        /// Plain bools, so both are false on a new SkipOrder.
        /// </summary>
        public bool SendOrderedBySMS { get; set; }
        public bool SendSiteContactSMS { get; set; }
        public List<SkipJob> Jobs { get; set; }
    }
}
