/*
 * Declares only the journal-id lookup for inbound journalled messages, kept apart from the queue
 * contract.
 */
namespace Welrobex.Messaging.Common
{
    public interface IMessageQueueInboundJournalled
    {
        IJournalledMessageInbound PeekJournalledMessageByJournalId(string JournalId);
    }
}
