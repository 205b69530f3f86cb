/*
 * Status report about one device's exchange: when its request was made, which message ids it
 * acknowledged, how many messages were just sent, just acknowledged or are still to send, and its
 * heartbeat.
 */
using System;

namespace Welrobex.Messaging.Common
{
    public class MQBM_Client_Notification
    {
        public string DeviceIdentifier;
        public DateTime? MQBridgeRequest_Timestamp { get; set; }
        /// <summary>
        /// Uses the same format as MQBridgeRequest.TimestampToString, so both render a given time
        /// identically.
        /// </summary>
        public string MQBridgeRequest_TimestampToString
        {
            get
            {
                // With no timestamp the text says "Received" plus the current local time.
                if (this.MQBridgeRequest_Timestamp == null)
                    return string.Format("Received {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                else
                    return MQBridgeRequest_Timestamp.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
        }
        public string[] AckMessageIds;
        public int MessagesCountStillToSend { get; set; }
        public int MessagesCountJustSent { get; set; }
        public int MessageCountJustAcknowledged { get; set; }
        public Heartbeat Heartbeat { get; set; }
        public MQBM_Client_Notification()
            : base()
        {

        }

    }
}
