/*
 * Holds one row of haulage cost data, built from a ticket's outlet, product, vehicle, haulier,
 * account and delivery address fields. Two read-only properties build display text: Date from the
 * optional timestamp and FullAddress from the address parts. Quantity and the haulage sell and
 * cost figures are kept as strings, and only NetWeight is a decimal. Modified is a plain settable
 * flag that nothing in this class sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.Models.Modules.Materials
{
    public class UpdateHaulageCostsDataItemVM
    {
        public long Id { get; set; }

        public DateTime? EventTimestamp { get; set; }

        public string Date
        {
            get
            {
                // A missing timestamp gives an empty string rather than an error.
                // ToShortDateString formats the date using the current culture, so the text
                // depends on the server's locale.
                return EventTimestamp.HasValue ? EventTimestamp.Value.ToShortDateString() : "";
            }
        }

        public string TicketNo { get; set; }

        public string OutletCode { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription { get; set; }

        public string UnitOfSaleCode { get; set; }

        public string VehicleRegistration { get; set; }

        public string HaulierCode { get; set; }

        public string AccountNo { get; set; }

        public string AccountName { get; set; }

        public string AddressNo { get; set; }

        public string AddressName { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine3 { get; set; }

        public string AddressLine4 { get; set; }

        public string AddressTown { get; set; }

        public string AddressCounty { get; set; }

        public string AddressPostcode { get; set; }

        public string FullAddress
        {
            get
            {
                List<string> lines = new List<string>();
                if (!string.IsNullOrWhiteSpace(AddressName))
                {
                    lines.Add(AddressName);
                }
                if (!string.IsNullOrWhiteSpace(AddressLine1))
                {
                    lines.Add(AddressLine1);
                }
                if (!string.IsNullOrWhiteSpace(AddressLine2))
                {
                    lines.Add(AddressLine2);
                }
                if (!string.IsNullOrWhiteSpace(AddressLine3))
                {
                    lines.Add(AddressLine3);
                }
                if (!string.IsNullOrWhiteSpace(AddressLine4))
                {
                    lines.Add(AddressLine4);
                }
                if (!string.IsNullOrWhiteSpace(AddressTown))
                {
                    lines.Add(AddressTown);
                }
                if (!string.IsNullOrWhiteSpace(AddressCounty))
                {
                    lines.Add(AddressCounty);
                }
                if (!string.IsNullOrWhiteSpace(AddressPostcode))
                {
                    lines.Add(AddressPostcode);
                }
                // For example, AddressName "A", an empty AddressLine1 and AddressPostcode "P",
                // with the rest empty, give "A\r\nP". If every part is blank, the result is an
                // empty string.
                return string.Join("\r\n", lines);
            }
        }

        public string Quantity { get; set; }

        /// <summary>
        /// NetWeight is not nullable, so a row with no weight shows 0 rather than a blank.
        /// </summary>
        public decimal NetWeight { get; set; }

        public string HaulSellPPU { get; set; }

        public string HaulSell { get; set; }

        public string HaulSellUnit { get; set; }

        public string HaulCostPPU { get; set; }

        public string HaulCost { get; set; }

        public string HaulCostUnit { get; set; }

        public string HaulierRef { get; set; }

        public bool Modified { get; set; }
    }
}
