namespace Zalronia.MobileMessageServer
{
    /// <summary>
    /// Severity of an error report sent by a mobile device; the message carries the value as an
    /// integer.
    /// </summary>
    public enum ErrorReportSeverityLevel
    {
        NotSpecified = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Critical = 4,
    }
}
