/*
 * Reply to a client request: the messages handed over, the acknowledged ids, whether more messages
 * wait and how many, and the request's timestamp echoed back.
 */
using System;
using System.Collections.Generic;

namespace MQBridge.Core
{
    public class MQBridgeResponse
    {
        public List<MQBridgeMessage> Messages;
        public bool MoreMessages;
        public int NumMessagesAck;
        public int? MoreMessagesCount { get; set; }
        public string[] AckMessageIds;
        public DateTime? MQBridgeRequest_Timestamp { get; set; }

        public MQBridgeResponse()
        {
            this.Messages = new List<MQBridgeMessage>();
            this.AckMessageIds = new string[0];
            MQBridgeRequest_Timestamp = null;
        }

        /// <summary>
        /// Echoes the request's timestamp; the parameterless constructor leaves it null.
        /// </summary>
        public MQBridgeResponse(DateTime? TimeStamp)
        {
            this.Messages = new List<MQBridgeMessage>();
            this.AckMessageIds = new string[0];
            this.MQBridgeRequest_Timestamp = TimeStamp;

        }


    }
}
