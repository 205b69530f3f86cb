/*
 * Describes one lift being allocated, as settable properties only; the collection is identified by
 * both a nullable CollectionId and a non-nullable CollectionGuid.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated
    {
        public string DeviceIdentifier { get; set; }
        public string DriverName { get; set; }
        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        /// <summary>
        /// May be null while CollectionGuid still holds a value.
        /// </summary>
        public long? CollectionId { get; set; }
        public Guid CollectionGuid { get; set; }
        public int LiftId { get; set; }
        public int RoundId { get; set; }
        public DateTime Timestamp { get; set; }
        public string Rfid { get; set; }
        public bool AutoAllocated { get; set; }
    }
}
