/*
 * Records a device's acknowledgement of a remote notice. It holds when the notice was presented
 * and dismissed, and an optional location with its own timestamp. It also holds the vehicle,
 * driver, user and round in use at the time.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive
{
    public class Zalronia_RemoteNoticesAcknowledgement
    {
        public string DeviceId { get; set; }
        public string RemoteNoticeGuid { get; set; }
        public DateTime? PresentedTimestamp { get; set; }
        public DateTime? DismissedTimestamp { get; set; }
        /// <summary>
        /// Coordinates here are nullable decimals.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public DateTime? LocationTimestamp { get; set; }
        public string VehicleRegistration { get; set; }
        public int? VehicleId { get; set; }
        public string DriverName { get; set; }
        public int? DriverId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// UserId is a string, while the vehicle, driver and round ids are nullable ints.
        /// </summary>
        public string UserId { get; set; }
        public int? RoundId { get; set; }
    }
}
