/*
 * Provides the MSMQ outbound queue on top of MsmqMessageQueue. Enqueue_AndJournalMessage puts the
 * message on the queue first and then passes it to JournalOutboundMessage, and
 * Find_IMessagesOutbound passes its arguments straight to the base Find_IMessages. The journal
 * update members have empty bodies here. Dispose releases the base queue at most once, guarded by
 * a field of this class.
 */
using System;
using System.Collections.Generic;
using System.Messaging;
using Welrobex.Messaging.Common;

namespace Welrobex.Messaging.Common.MSMQ
{
    public partial class MsmqMessageQueue_Outbound : MsmqMessageQueue, IMessageQueueOutbound
    {
        public MsmqMessageQueue_Outbound(MessageQueue mq, IMessageQueuingSystem thisIMessageQueuingSystem):base(mq, thisIMessageQueuingSystem)
       {
       }

        public bool ReportOutboundQueueCount
        { get; set; }

        /// <summary>
        /// The message goes onto the queue before journalling, so an exception in Enqueue means
        /// JournalOutboundMessage is never reached.
        /// </summary>
        public void Enqueue_AndJournalMessage(Message message, TimeSpan? JournalMessageExpiry)
        {
            this.Enqueue(message);
            JournalOutboundMessage(message, JournalMessageExpiry);
        }

        public void JournalOutboundMessage(IMessage message, TimeSpan? JournalExpiryTimespan)
        { }

        public void UpdateOutboundJournalledMessageAsProcessed(int AckCount, DateTime Processed)
        { }

        public void UpdateOutboundJournalledMessageAsProcessed(string Id_InTheServerOutboundMessageTable, string DestinationMQBridgeRequest, DateTime Processed)
        {}

        public List<IMessage> Find_IMessagesOutbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy)
        {
            return Find_IMessages(searchText, label, fromDate, toDate, OrderBy);
        }

        #region IDisposable Support
        /// <summary>
        /// This field belongs to this class alone, so it guards only this class's Dispose path.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Only the first call with disposing true calls base.Dispose(), and any later call finds
        /// disposedValue set and does nothing.
        /// </summary>
        protected new void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    base.Dispose();
                }
                disposedValue = true;
            }
        }

        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
