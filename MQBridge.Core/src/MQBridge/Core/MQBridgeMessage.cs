/*
 * Carries one queued message across the bridge with its id, label, body, queue time and resend
 * state.
 */
using System;

namespace MQBridge.Core
{
    public class MQBridgeMessage
    {
        public string Id;
        public string Label;
        public byte[] Body;
        public DateTime? QueuedTimeStamp;
        /// <summary>
        /// ResendAttempt == -1 ... unknown
        /// ResendAttempt == 0 ... first send
        /// ResendAttempt > 0 ... resend
        /// </summary>
        public int? ResendAttempt { get; set; }

        /// <summary>
        /// Leaves ResendAttempt null, whereas the other constructor sets it to -1.
        /// </summary>
        public MQBridgeMessage()
        {
        }

        public MQBridgeMessage(string id, string label, byte[] body, DateTime? QueuedTime)
        {
            this.Id = id;
            this.Label = label;
            this.Body = body;
            QueuedTimeStamp = QueuedTime;
            ResendAttempt = -1;
        }

        /// <summary>
        /// Counts each label character as two bytes, plus the body bytes: label "abc" with a
        /// 10-byte body gives 3*2+10 = 16.
        /// </summary>
        public int GetSize() => this.Label.Length * 2 + this.Body.Length;
    }
}
