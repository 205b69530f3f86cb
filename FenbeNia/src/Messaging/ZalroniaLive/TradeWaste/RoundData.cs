/*
 * Carries one round's details as settable properties with no logic; members typed int?, DateTime?
 * or string may be null, whereas RoundId, Deleted and EnforceJobOrder fall back to 0 and false
 * when unset.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class RoundData
    {
        public int RoundId { get; set; }
        public int? CompanyId { get; set; }
        public int? RoundTemplateId { get; set; }
        public DateTime? RoundDate { get; set; }
        public string RoundDescription { get; set; }
        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public int? DriverId { get; set; }
        public string DriverName { get; set; }
        public bool Deleted { get; set; }
        public bool EnforceJobOrder { get; set; }

        public int? TipOutletId { get; set; }
        public int? TipWasteTypeId { get; set; }
    }
}
