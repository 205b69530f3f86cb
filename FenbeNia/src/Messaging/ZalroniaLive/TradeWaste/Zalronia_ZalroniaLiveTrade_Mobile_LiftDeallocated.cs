/*
 * Records a lift's release from the collection it was previously tied to, as settable properties
 * only; unlike the allocation message, RoundId here is nullable.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated
    {
        public string DeviceIdentifier { get; set; }
        public int? DriverId { get; set; }
        public string DriverName { get; set; }
        public int LiftId { get; set; }
        /// <summary>
        /// Non-nullable, unlike PreviousCollectionId beside it.
        /// </summary>
        public Guid PreviousCollectionGuid { get; set; }
        public long? PreviousCollectionId { get; set; }
        public int? RoundId { get; set; }
        public DateTime Timestamp { get; set; }
        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
    }
}
