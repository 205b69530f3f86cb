/*
 * Builds a command notification addressed to a device and wraps it in a queue message labelled as
 * a server notification. Notify_NewOutboundQueueCount fills the command with the
 * OutboundQueueCount name and puts the count in the parameters as text.
 */
using System;

namespace Welrobex.Messaging.Common
{
    public class MQBM_Server_Notification
    {
        public const string NOTIFICATION_OutboundQueueCount = "OutboundQueueCount";

        public string DeviceIdentifier { get; set; }
        public DateTime Timestamp { get; set; }
        public string Command { get; set; }
        public string CommandParameters { get; set; }
        public MQBM_Server_Notification()
        {
        }
    }
    public class MQBM_Server_Notification_Helper
    {
        static Message On_MQBM_Server_Notification(MQBM_Server_Notification notificationMessage)
        {
            Message message = new Message();
            message.Label = "MQBridgeMessage_Server_Notification";
            // The message is passed by reference, so WriteObjectToMessage can fill it or replace
            // it before it is returned.
            MessageHelper.WriteObjectToMessage(notificationMessage, ref message);
            return message;
        }

        public static void Notify_NewOutboundQueueCount(string QueueName, int OutboundQueueCount)
        {
            MQBM_Server_Notification notification = new MQBM_Server_Notification();
            notification.Command = MQBM_Server_Notification.NOTIFICATION_OutboundQueueCount;
            // The count travels as decimal text, so 42 becomes "42".
            notification.CommandParameters = OutboundQueueCount.ToString();
            notification.DeviceIdentifier = QueueName;
            var tempNotificationMessage = On_MQBM_Server_Notification(notification);
        }
    }
}
