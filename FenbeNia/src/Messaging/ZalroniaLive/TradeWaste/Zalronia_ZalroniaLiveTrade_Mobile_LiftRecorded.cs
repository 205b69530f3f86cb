/*
 * Holds one recorded lift as settable properties: device, driver, vehicle and round identity,
 * position, weight readings, status text and two timestamps. Only LiftId and the two timestamps
 * are non-nullable value types; every other member may be null.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded
    {
        public string DeviceIdentifier { get; set; }
        public int? DriverId { get; set; }
        public string DriverName { get; set; }
        public bool? Error { get; set; }
        /// <summary>
        /// The weight fields are independent nullable decimals; nothing here derives NetWeight from
        /// GrossWeight and TareWeight.
        /// </summary>
        public decimal? GrossWeight { get; set; }
        public decimal? Latitude { get; set; }
        public int? LiftDesignator { get; set; }
        public int LiftId { get; set; }
        public decimal? Longitude { get; set; }
        public string Message { get; set; }
        public decimal? NetWeight { get; set; }
        public bool? Override { get; set; }
        public string RawData { get; set; }
        public DateTime ReceivedTimestamp { get; set; }
        public DateTime RecordedTimestamp { get; set; }
        public string Rfid { get; set; }
        public int? RoundId { get; set; }
        public int? SequenceNumber { get; set; }
        public decimal? TareWeight { get; set; }
        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public decimal? VehicleWeight { get; set; }
        public string WeighingSystemType { get; set; }
        public string StatusCode { get; set; }
    }
}
