namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// A command a handheld sends for its own outbound queue, such as
    /// PURGE_THIS_DEVICES_OUTBOUND_QUEUE.
    /// </summary>
    public class Zalronia_Mobile_Command : Welrobex.Messaging.Common.IMessageQueueCommandData
    {
        public string DeviceIdentifier { get; set; }
        public string Command { get; set; }
        public string CommandParameters { get; set; }
        public string CommandParameters_SuccessfullyProcessedAudit { get; set; }
        public string CommandParameters_NotProcessedAudit { get; set; }
    }
}
