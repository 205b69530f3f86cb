/*
 * Request sent by a client, carrying its ClientId, the messages to deliver, the ids it
 * acknowledges, an optional timestamp and a heartbeat.
 */
using System;
using System.Collections.Generic;
using Common = Welrobex.Messaging.Common;

namespace MQBridge.Core
{
    public class MQBridgeRequest
    {
        public string ClientId;
        public List<MQBridgeMessage> Messages;
        public int NumMessagesAck;
        public string[] AckMessageIds;
        public DateTime? Timestamp { get; set; }
        /// <summary>
        /// Both branches use the same millisecond-precision format, so the text differs only by the
        /// Received prefix.
        /// </summary>
        public string TimestampToString
        {
            get
            {
                // With no timestamp the text says "Received" plus the current local time.
                if (this.Timestamp == null)
                    return string.Format("Received {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                else
                    return Timestamp.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
        }
        public Common.Heartbeat Heartbeat { get; set; }
        /// <summary>
        /// Starts with an empty message list and an empty acknowledgement array rather than null.
        /// </summary>
        public MQBridgeRequest()
        {
            this.Messages = new List<MQBridgeMessage>();
            this.AckMessageIds = new string[0];
  
        }


    }
}
