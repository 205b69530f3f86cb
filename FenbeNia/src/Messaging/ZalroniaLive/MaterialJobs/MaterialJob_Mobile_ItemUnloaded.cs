/*
 * Holds one material job item as reported unloaded from a mobile device, as settable properties
 * with no logic of its own. Identifiers are strings or nullable longs, so a record can arrive
 * without a transaction link. The unloading block holds tare, gross and nett weights, each with
 * its capture time where one exists, and prices worked out on the handheld.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Mobile_ItemUnloaded
    {
        public string MaterialJobItemId { get; set; }
        public string MaterialTicketId { get; set; }
        public string TicketNumber { get; set; }
        public Nullable<long> TransactionId { get; set; }
        public Nullable<long> TransactionItemId { get; set; }
        public string Guid { get; set; }
        public string Product { get; set; }
        public string ProductDescription { get; set; }

        //Unloading data
        //These properties are the unloaded weights that are adjusted by the vehicle to be weighed out
        //Unloaded Properties
        public bool UnloadedWeightNoted { get; set; }
        public bool UnloadedDataEnteredManually { get; set; }
        public Nullable<decimal> UnloadedQuantity { get; set; }
        public Nullable<int> UnloadedTareWeight { get; set; }
        public Nullable<DateTime> UnloadedTareWeightDateTime { get; set; }
        public Nullable<int> UnloadedGrossWeight { get; set; }
        public Nullable<DateTime> UnloadedGrossWeightDateTime { get; set; }
        public Nullable<int> UnloadedNettWeight { get; set; }
        public bool HandheldCalcPrices { get; set; }
        /// <summary>
        /// These figures are nullable, so each one can be missing whatever HandheldCalcPrices says.
        /// </summary>
        public Nullable<decimal> HandheldCalcVAT { get; set; }
        public Nullable<decimal> HandheldCalcNett { get; set; }
        public Nullable<decimal> HandheldCalcTotal { get; set; }
        public Nullable<decimal> VateRate { get; set; }
        public string UnloadedReference { get; set; }
    }
}
