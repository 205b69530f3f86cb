/*
 * Describes a collections-received report from a mobile device as a plain data holder with no
 * behaviour.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
   public class Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived
    {
       
        public string DeviceIdentifier { get; set; }
        public int? VehicleId { get; set; }
        public int? DriverId { get; set; }
        public string CollectionIds { get; set; }
       
        public Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived()
        {

        }
        /// <summary>
        /// Timestamp and RoundId are public fields rather than auto-properties. When unset they
        /// read DateTime.MinValue and zero.
        /// </summary>
        public DateTime Timestamp;
        public long RoundId;
    }
}
