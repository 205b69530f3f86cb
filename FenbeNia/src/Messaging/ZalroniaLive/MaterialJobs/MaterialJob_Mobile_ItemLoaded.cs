/*
 * Data holder for one loaded item of a material job. It carries ticket and transaction
 * identifiers, the product, loaded weights with their timestamps, handheld-calculated price
 * figures and a reference. It has no logic.
 */
using System;
using System.Xml.Serialization;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Mobile_ItemLoaded
    {
        public string MaterialJobItemId { get; set; }
        public string MaterialTicketId { get; set; }
        public string TicketNumber { get; set; }

        public Int64? TransactionId { get; set; }
        public Int64? TransactionItemId { get; set; }

        public string Guid { get; set; }
        public string Product { get; set; }
        public string ProductDescription { get; set; }

        public bool LoadedWeightNoted { get; set; }
        public bool LoadedDataEnteredManually { get; set; }

        /// <summary>
        /// Quantity and weights are nullable, so each can be absent (null) rather than zero.
        /// </summary>
        public decimal? LoadedQuantity { get; set; }
        public int? LoadedTareWeight { get; set; }
        public DateTime? LoadedTareWeightDateTime { get; set; }
        public int? LoadedGrossWeight { get; set; }
        public DateTime? LoadedGrossWeightDateTime { get; set; }
        public int? LoadedNettWeight { get; set; }

        public bool HandheldCalcPrices { get; set; }
        /// <summary>
        /// These three totals are only meaningful alongside HandheldCalcPrices.
        /// </summary>
        public decimal? HandheldCalcVAT { get; set; }
        public decimal? HandheldCalcNett { get; set; }
        public decimal? HandheldCalcTotal { get; set; }

        public Decimal? VateRate { get; set; }

        public string LoadedReference { get; set; }
    }

}
