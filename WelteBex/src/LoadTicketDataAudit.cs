namespace Zalronia.MobileMessageServer
{
    /// <summary>
    /// Audit of a loading ticket completion, handed through the loading ticket processors to the
    /// loaded item processors.
    /// </summary>
    public class LoadTicketDataAudit
    {
    }
}
