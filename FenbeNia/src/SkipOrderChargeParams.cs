using System;

namespace FenbeNia
{
    /// <summary>
    /// Used when creating an extra on an order to hold the charge table key to allow the creation to correlate to the charge table.
    /// </summary>
    public class SkipOrderChargeParams
    {
        public Int64 OrderId { get; set; }
        /// <summary>
        /// Nullable: an extra may be created without a charge-table entry, in which case this stays
        /// null and nothing is correlated.
        /// </summary>
        public Int64? ChargeId { get; set; }
        public string ExtraProduct { get; set; }
        public string ExtraUnit { get; set; }
        public string ExtraOutlet { get; set; }
        public string ExtraLookup { get; set; }
        public string ExtraRef { get; set; }
        /// <summary>
        /// Price is held as text, not a number, so it is parsed wherever it is used.
        /// </summary>
        public string ExtraPrice { get; set; }
        public string ExtraPriceCC { get; set; }
        public string ExtraDate { get; set; }
        public string ExtraQty { get; set; }
        public string Username { get; set; }
        public bool ExtraRequired { get; set; }
        public bool PermitPreviousFlag { get; set; }
        public bool HideOnOrder { get; set; }
        public bool ExtraRecurrenceUseOnJobCreation { get; set; }
        public string ExtraCustomerOrderNo { get; set; }
        /// <summary>
        /// Single character for the buy or sell side of the charge.
        /// </summary>
        public char BuyOrSell { get; set; }
        /// <summary>
        /// Nullable, so an extra can be created with no period charge type.
        /// </summary>
        public Int16? PeriodChargeTypeId { get; set; }
        public string ExtraProductDescription { get; set; }
    }
}
