using System;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// An error a handheld application reports to the server. Reports at or above the server's
    /// severity threshold are emailed to support.
    /// </summary>
    public class Zalronia_Mobile_ErrorReport
    {
        public string DeviceIdentifier { get; set; }
        public DateTime Timestamp { get; set; }
        public string ProductName { get; set; }
        public string SoftwareVersion { get; set; }
        public int SeverityLevel { get; set; }
        public string Message { get; set; }
        public string ExceptionMessage { get; set; }
        public string ExceptionStackTrace { get; set; }
    }
}
