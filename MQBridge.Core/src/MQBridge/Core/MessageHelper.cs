/*
 * Converts between queue messages and bridge messages, returning null for null input.
 */
using Common = Welrobex.Messaging.Common;

namespace MQBridge.Core
{
    public class MessageHelper
    {
        public static MQBridgeMessage GetMQBridgeMessageFromMessage(Common.Message message)
        {
            if (message != null)
            {
                return new MQBridgeMessage(message.Id, message.Label, message.Body, message.Created);
            }
            return null;
        }

        public static Common.Message GetMessageFromMQBridgeMessage(MQBridgeMessage mqBridgeMessage)
        {
            if (mqBridgeMessage != null)
            {
                // Only label and body survive this direction; id, queue time and resend state are
                // dropped.
                return new Common.Message(mqBridgeMessage.Label, mqBridgeMessage.Body);
            }
            return null;
        }
    }
}
