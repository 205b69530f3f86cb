/*
 * Describes a round-started report from a mobile device. Its vehicle and driver ids are
 * non-nullable and read zero when unset, while CrewIds stays null.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_RoundStarted
    {
        public string DeviceIdentifier { get; set; }
        public int RoundId { get; set; }

        public int VehicleId { get; set; }
        public int DriverId { get; set; }
        public int[] CrewIds { get; set; }
        public DateTime Timestamp { get; set; }

        public Zalronia_ZalroniaLiveTrade_Mobile_RoundStarted()
        {

        }
    }
}
