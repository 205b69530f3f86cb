/*
 * Holds a mobile device's initialisation request: device identifier, creation time, application
 * type and software version.
 */
namespace FenbeNia.Messaging.ZalroniaLive
{
    using System;

    public class Zalronia_ZalroniaLive_Mobile_DeviceInitRequest
    {
        public string DeviceIdentifier { get; set; }
        public DateTime Created { get; set; }
        public string ApplicationType { get; set; }
        public string SWVersion { get; set; }
    }
}
