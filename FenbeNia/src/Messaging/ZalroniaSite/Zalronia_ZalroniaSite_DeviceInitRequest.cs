namespace FenbeNia.Messaging.ZalroniaSite
{
    using System;

    /// <summary>
    /// First message a ZalroniaSite handheld sends when it starts up, or that the server makes for
    /// it to resend the init messages after a purge.
    /// </summary>
    public class Zalronia_ZalroniaSite_DeviceInitRequest
    {
        public string DeviceIdentifier { get; set; }
        public DateTime Created { get; set; }
        public string SWVersion { get; set; }
    }
}
