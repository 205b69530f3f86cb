namespace FenbeNia.Messaging.ZalroniaSite
{
    /// <summary>
    /// Carries no data; the type alone signals that device initialisation has begun.
    /// </summary>
    public class Zalronia_ZalroniaSite_DeviceInitStarted
    {
    }

    /// <summary>
    /// Carries no data; the type alone signals that device initialisation is complete.
    /// </summary>
    public class Zalronia_ZalroniaSite_DeviceInitFinished
    {
    }
}
