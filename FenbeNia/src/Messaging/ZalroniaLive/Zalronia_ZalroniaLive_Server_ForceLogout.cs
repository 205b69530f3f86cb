using System;

namespace FenbeNia.Messaging.ZalroniaLive
{
    /// <summary>
    /// Tells one handheld to log its user out; the vehicle, driver and user say whose session it
    /// was and who ended it.
    /// </summary>
    public class Zalronia_ZalroniaLive_Server_ForceLogout
    {
        public string DeviceIdentifer { get; set; }
        public int VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverName { get; set; }
        public string User { get; set; }
        public DateTime Time { get; set; }
    }
}
