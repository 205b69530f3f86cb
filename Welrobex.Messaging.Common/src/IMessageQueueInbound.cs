/*
 * Extends the queue contract for inbound traffic by adding journalling. Messages can be enqueued
 * and journalled in one call or journalled separately, and a journal entry can later be marked as
 * processed. Entries can be searched by text, label, date range and device list, or looked up by
 * the original message id or the journal id.
 */
namespace Welrobex.Messaging.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public interface IMessageQueueInbound : IMessageQueue, IEnumerable, IDisposable
    {
        /// <summary>
        /// Takes the same arguments as JournalInboundMessage, so callers choose between one
        /// combined call and journalling on its own.
        /// </summary>
        void                                Enqueue_AndJournalMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool ReprocessMessages);
        void                                JournalInboundMessage(IMessage message, string SourceMQBridgeRequestId, string HHMessageId, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier, bool ReprocessMessages);
        /// <summary>
        /// The id is passed as a string here, though IJournalledMessageInbound holds it as Int64,
        /// so callers convert it.
        /// </summary>
        void                                UpdateInboundJournalledMessageAsProcessed(string Id_InTheServerInboundMessageTable, DateTime Processed);
        List<IMessage>                      Find_IMessagesInbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy);
        IJournalledMessageInbound           PeekJournalledMessageByOriginalMessageId(string messageId);
        IJournalledMessageInbound           PeekJournalledMessageByJournalId(string JournalId);
  }//End of the interface definition
}//End of the project namespace
