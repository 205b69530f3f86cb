/*
 * Holds one boolean flag per job line column, covering selection, acceptance, product, container,
 * unit, EWC, requested and confirmed quantities, prices, COMAH, treatment method, UN number and
 * sample receipt. Nothing here reads the flags, so what true means is up to the code using them.
 */
namespace FenbeNia.Modules.Haz
{
    public class JobColumnObject
    {
        public bool Selected { get; set; }
        public bool Accepted { get; set; }
        public bool Product { get; set; }
        public bool Container { get; set; }
        public bool Unit { get; set; }
        public bool EWC { get; set; }
        public bool RequestedQuantity { get; set; }
        public bool ConfirmedQuantity { get; set; }
        public bool TotalPrice { get; set; }
        public bool UnitPrice { get; set; }
        public bool COMAH { get; set; }
        public bool TreatmentMethod { get; set; }
        public bool UNNumber { get; set; }
        public bool SampleReceived { get; set; }
    }
}
