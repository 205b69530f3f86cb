/*
 * Carries one queue command for a device, with its parameters and separate audit strings for
 * processed and unprocessed parameters.
 */
namespace Welrobex.Messaging.Common
{
    public interface IMessageQueueCommandData
    {
        string DeviceIdentifier { get; set; }
        string Command{ get; set; }
        string CommandParameters{ get; set; }
        string CommandParameters_SuccessfullyProcessedAudit { get; set; }
        string CommandParameters_NotProcessedAudit { get; set; }
    }
}
