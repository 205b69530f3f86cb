/*
 * Holds a mobile login: device, optional vehicle and driver, login time, location, application and
 * software version, optional round and session type.
 */
namespace FenbeNia.Messaging.ZalroniaLive
{
    using System;

    public class Zalronia_ZalroniaLive_Mobile_Login
    {
        public string DeviceIdentifier { get; set; }
        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public int? DriverId { get; set; }
        public string DriverName { get; set; }
        /// <summary>
        /// LoginTime is non-nullable, so it reads DateTime.MinValue when unset.
        /// </summary>
        public DateTime LoginTime { get; set; }
        public string LocationCode { get; set; }
        public string LocationName { get; set; }
        public string ApplicationType { get; set; }
        public string SWVersion { get; set; }
        public int? RoundId { get; set; }
        public string SessionType { get; set; }
    }
}
