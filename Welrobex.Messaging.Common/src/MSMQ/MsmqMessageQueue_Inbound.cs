/*
 * Inbound MSMQ queue that reuses MsmqMessageQueue for storage and maps the inbound journalling
 * contract onto it. Enqueue-and-journal reduces to a plain enqueue, and the journal and processed
 * updates do nothing. Journalled lookups are answered by peeking the queue and then its MSMQ
 * journal queue. Disposal is hidden with new members that forward to the base Dispose.
 */
using Welrobex.Messaging.Common.MSMQ;
using System;
using System.Collections.Generic;
using System.Messaging;

namespace Welrobex.Messaging.Common.MSMQ
{
    using System;
    

    public partial class MsmqMessageQueue_Inbound :  MsmqMessageQueue, IMessageQueueInbound, IMessageQueue, IDisposable
    {
        #region IDisposable Support
        /// <summary>
        /// Separate from the base class's private flag of the same name; each class guards its own
        /// Dispose.
        /// </summary>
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
        /// Hides the base Dispose rather than overriding it. Because this class lists IDisposable
        /// again, a using block or an IDisposable call reaches this method, which calls
        /// base.Dispose() once.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Hides the base property with the same constant true and ignored setter.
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
        /// Imq must be an MsmqMessageQueue, or the cast throws. The new object shares that
        /// instance's MessageQueue, so disposing either one closes it for both, and the base
        /// constructor resets the shared read filter.
        /// </summary>
        public MsmqMessageQueue_Inbound(IMessageQueue Imq, IMessageQueuingSystem thisIMessageQueuingSystem)
            : base(((MsmqMessageQueue)Imq).mq, thisIMessageQueuingSystem)
        {
        }

        /// <summary>
        /// Every argument but message is ignored and nothing is journalled; the message is only
        /// enqueued.
        /// </summary>
        public void Enqueue_AndJournalMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool Reprocess)
        {
            this.Enqueue(message);
        }

        /// <summary>
        /// Accepts and ignores every argument.
        /// </summary>
        public void JournalInboundMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool Reprocess)
        {
            
        }

        /// <summary>
        /// Accepts and ignores both arguments; no record is changed.
        /// </summary>
        public void UpdateInboundJournalledMessageAsProcessed(string Id_InTheServerInboundMessageTable, DateTime Processed)
        {

        }

        /// <summary>
        /// MSMQ messages carry no device identifier, so a search limited to devices finds none.
        /// </summary>
        public List<IMessage> Find_IMessagesInbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy)
        {
            // Any non-empty device list returns an empty result, whatever the other criteria.
            if (!string.IsNullOrEmpty(CommaSeparatedDeviceIdentifiers))
            {
                return new List<IMessage>();
            }
            return Find_IMessages(searchText, label, fromDate, toDate, OrderBy);
        }

        /// <summary>
        /// MSMQ keeps no journal table: the message is read from this queue while it is still
        /// queued, else from the queue's MSMQ journal, where a received message keeps its Id.
        /// Returns null when neither holds it.
        /// </summary>
        public IJournalledMessageInbound PeekJournalledMessageByOriginalMessageId(string messageId)
        {
            System.Messaging.Message mqm = PeekByIdOrNull(mq, messageId);
            if (mqm == null)
            {
                // MSMQ addresses a queue's journal as its path with ;journal appended. The journal
                // object is given the queue's own filter object, so the peeked message carries the
                // same fields, and using closes it after the one peek.
                using (MessageQueue journal = new MessageQueue(mq.Path + ";journal"))
                {
                    journal.MessageReadPropertyFilter = mq.MessageReadPropertyFilter;
                    mqm = PeekByIdOrNull(journal, messageId);
                }
            }
            if (mqm == null)
            {
                return null;
            }

            IMessage m = CreateMessageFromMSMQMessage(mqm);
            JournalledMessageInbound jmi = new JournalledMessageInbound();
            jmi.Id = m.Id;
            jmi.Created = m.Created;
            jmi.Label = m.Label;
            jmi.Body = m.Body;
            jmi.Length = m.Length;
            return jmi;
        }

        /// <summary>
        /// The journal Id is treated as an MSMQ message Id and looked up the same way.
        /// </summary>
        public IJournalledMessageInbound PeekJournalledMessageByJournalId(string JournalId)
        {
            return PeekJournalledMessageByOriginalMessageId(JournalId);
        }

        /// <summary>
        /// PeekById without a timeout does not wait. Only InvalidOperationException, which MSMQ
        /// raises when the Id is not present, becomes null; other errors propagate.
        /// </summary>
        private static System.Messaging.Message PeekByIdOrNull(MessageQueue queue, string messageId)
        {
            try
            {
                return queue.PeekById(messageId);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
