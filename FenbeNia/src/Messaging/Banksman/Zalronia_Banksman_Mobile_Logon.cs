using System;

namespace FenbeNia.Messaging.Banksman
{
    /// <summary>
    /// Sent when a user logs on to a banksman handheld at a location.
    /// </summary>
    public class Zalronia_Banksman_Mobile_Logon
    {
        public string DeviceIdentifier { get; set; }
        public string UserName { get; set; }
        public DateTime LoginTime { get; set; }
        public string SWVersion { get; set; }
        public int? LocationId { get; set; }

        /// <summary>
        /// True when the handheld can also write mobile site tickets.
        /// </summary>
        public bool? SupportsMobileSite { get; set; }
    }
}
