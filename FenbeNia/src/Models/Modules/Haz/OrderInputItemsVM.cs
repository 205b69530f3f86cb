/*
 * Input view model for one line on a hazardous order form, derived from BaseVM. Lookup values come
 * as pairs: a nullable id together with display text and descriptions for the unit, EWC, UN number
 * and container. Quantity, prices, costs and totals are held as strings, so they stay as typed and
 * must be parsed before any arithmetic.
 */
using System;

namespace FenbeNia.Models.Modules.Haz
{
    public class OrderInputItemsVM : BaseVM
    {
        public OrderInputItemsVM()
        {

        }
        public int Id { get; set; }
        public int? ProductId { get; set; }
        /// <summary>
        /// Created is a non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        public System.DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public bool ToTif { get; set; }
        public string Product { get; set; }
        public string ProductDescription { get; set; }
        public string Container { get; set; }
        public string Unit { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Quantity, Price and TotalPrice are strings, so an empty or badly formed entry passes
        /// binding and only fails when it is parsed.
        /// </summary>
        public string Quantity { get; set; }
        public string Price { get; set; }
        public string TotalPrice { get; set; }
        public string UNIdentificationNo { get; set; }
        public string EWC { get; set; }
        /// <summary>
        /// These ids are nullable, so a line can be saved with only its text value set.
        /// </summary>
        public int? UnitId { get; set; }
        public int? EWCId { get; set; }
        public int? UNIdentificationId { get; set; }
        public int? ContainerId { get; set; }
        public string EWCDescription { get; set; }
        public string UNDescription { get; set; }
        public string ContainerDescription { get; set; }
        public bool TADateExpired { get; set; }
        public string HaulageCost { get; set; }
        public string HaulageSell { get; set; }
        public string TotalCost { get; set; }
        public string TaxCode { get; set; }
        public string DisposalSite { get; set; }
        public bool FrequencyEnabled { get; set; }
    }
}
