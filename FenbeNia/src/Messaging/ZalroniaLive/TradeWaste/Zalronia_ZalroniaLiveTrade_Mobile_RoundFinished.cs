/*
 * Describes a round-finished report from a mobile device as a plain data holder. The strings, the
 * signature array and the nullable fields stay null until set, while RoundId reads zero.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished
    {
        public string DeviceIdentifier { get; set; }
        public int RoundId { get; set; }
        public DateTime? TimeComplete { get; set; }
        public byte[] DriverSignature { get; set; }
        public int? VehicleId { get; set; }
        public string DriverRoundNotes { get; set; }
        public int? FuelEnd { get; set; }
        public int? FuelStart { get; set; }
        public int? OdometerEndKm { get; set; }
        public int? OdometerStartKm { get; set; }

        public Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished()
        {

        }
    }
}
