using System;

namespace FenbeNia.Messaging.DeviceFleet.FleetEye
{
    /// <summary>
    /// Sent when a FleetEye vehicle check has been completed for a vehicle.
    /// </summary>
    public class FleetEye_VehicleCheckCompleted
    {
        public string DeviceIdentifier { get; set; }
        public string VehicleRegistration { get; set; }
        public DateTime? CompletedTimestamp { get; set; }
    }
}
