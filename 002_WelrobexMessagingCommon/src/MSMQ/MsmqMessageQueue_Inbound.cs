using Welrobex.Messaging.Common.MSMQ;
using System;
using System.Messaging;

namespace Welrobex.Messaging.Common.MSMQ
{
    using System;
    

    public partial class MsmqMessageQueue_Inbound :  MsmqMessageQueue, IMessageQueueInbound, IMessageQueue, IDisposable
    {
        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    base.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Hides the base Dispose rather than overriding it, so a call made through a base-class
        /// reference skips this class's flag.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Hides the base property with the same always-true behaviour.
        /// </summary>
        public bool NoJournalling
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public MsmqMessageQueue_Inbound(MessageQueue mq, IMessageQueuingSystem thisIMessageQueuingSystem) : base(mq, thisIMessageQueuingSystem)
        {
        }

        /// <summary>
        /// Imq must be an MsmqMessageQueue; any other type throws InvalidCastException.
        /// </summary>
        public MsmqMessageQueue_Inbound(IMessageQueue Imq, IMessageQueuingSystem thisIMessageQueuingSystem)
            : base(((MsmqMessageQueue)Imq).mq, thisIMessageQueuingSystem)
        {
        }

        /// <summary>
        /// Only queues the message. The journal arguments are accepted for the interface and
        /// otherwise ignored.
        /// </summary>
        public void Enqueue_AndJournalMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool Reprocess)
        {
            this.Enqueue(message);
        }

        public void JournalInboundMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool Reprocess)
        {
            
        }

        public void UpdateInboundJournalledMessageAsProcessed(string Id_InTheServerInboundMessageTable, DateTime Processed)
        {

        }
    }
}
