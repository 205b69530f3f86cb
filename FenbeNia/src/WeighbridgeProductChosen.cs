/*
 * Settable property bag carrying a chosen product's code, description, deleted and hazardous
 * flags, default bay id, and its linked EWCCode and RMCProduct entities.
 */
using Zalronia.DataBase;

namespace FenbeNia
{
    public class WeighbridgeProductChosen
    {
        public string Code { get; set; }
        public int? DefaultBayId { get; set; }
        public bool Deleted { get; set; }
        public string Description { get; set; }
        public EWCCode EWCCode { get; set; }
        public bool Hazardous { get; set; }
        public RMCProduct RMCProduct { get; set; }
    }
}
