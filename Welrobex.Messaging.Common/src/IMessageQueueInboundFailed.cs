/*
 * Declares the queue for failed inbound messages. It supports searches that can include exception
 * detail, lookup by original message id, and removal of entries by journal id, either singly or as
 * a batch.
 */
namespace Welrobex.Messaging.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public interface IMessageQueueInboundFailed : IMessageQueue, IEnumerable, IDisposable
    {
        List<IJournalledMessageInboundFailed> Find_InboundFailedMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy, bool GetExceptionDetail);
        List<IMessage> Find_IMessagesInboundFailed(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy);
        IJournalledMessageInboundFailed PeekFailedMessageByOriginalMessageId(string messageId, bool NotAllDetails);
        /// <summary>
        /// The batch form takes long ids and the single form takes a string id, and both return an
        /// int.
        /// </summary>
        int DequeueForArrayOfJournalledMessageQueueIDs(long[] JournalledMessageQueueIDs);
        int DequeueForJournalledMessageQueueID(string JournalledMessageQueueID);
    }//End of the interface definition
}//End of the project namespace
