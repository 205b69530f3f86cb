/*
 * Extends the queue contract for outbound traffic with journalling. A message can be enqueued and
 * journalled together, a journal entry can be marked processed either by its row id and
 * destination or by an acknowledgement count, and messages can be searched without the device
 * filter that the inbound search has.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Welrobex.Messaging.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public interface IMessageQueueOutbound : IMessageQueue, IEnumerable, IDisposable
    {
              /// <summary>
              /// Takes the concrete Message type rather than IMessage, unlike
              /// JournalOutboundMessage.
              /// </summary>
              void                  Enqueue_AndJournalMessage(Message message, TimeSpan? JournalMessageExpiry);
        void                        JournalOutboundMessage(IMessage message, TimeSpan? JournalExpiryTimespan);
        void                        UpdateOutboundJournalledMessageAsProcessed(string Id_InTheServerOutboundMessageTable, string DestinationMQBridgeRequest, DateTime Processed);
        void                        UpdateOutboundJournalledMessageAsProcessed(int AckCount, DateTime Processed);
        bool                        ReportOutboundQueueCount { get; set; }
        List<IMessage>              Find_IMessagesOutbound(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy);
  }//End of the interface definition
}//End of the project namespace
