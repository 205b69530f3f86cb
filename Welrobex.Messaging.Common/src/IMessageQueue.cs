/*
 * Declares the common queue contract: a named, enumerable and disposable queue that takes IMessage
 * values, can peek, discard by count or by id, purge and count its messages, and links back to the
 * IMessageQueuingSystem that opened it. It can also hold inbound and outbound views, a journalling
 * switch and a MessageQueueTypes tag. IMessageQueueInbound, IMessageQueueOutbound and
 * IMessageQueueInboundFailed all build on it.
 */
namespace Welrobex.Messaging.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public interface IMessageQueue : IEnumerable, IDisposable
    {
        string                  Name { get;}
        void                    Enqueue(IMessage message);

        IMessage                Peek();

        void                    Discard();
        void                    Discard(int numMessages);
        void                    DiscardById(String messageId);

        void                    Purge();

        long                    GetCount();

        void                    ProcessMessageQueueCommand(ApplyMessageQueueCommand thisApplyMessageQueueCommand);
        /// <summary>
        /// Nullable, so a queue can report no oldest message time at all.
        /// </summary>
        DateTime?               OldestQueuedMessageDateTime { get; }
        IMessageQueueInbound    IMessageQueueInbound { get; set; }
        IMessageQueueOutbound   IMessageQueueOutbound { get; set; }
        bool                    NoJournalling { get; set; }
        MessageQueueTypes       MessageQueueType{ get; set; }
        IMessageQueue           IMessageQueue    { get;}

        bool                    TheNamePropertyIsForTheJournal { get; }
        IMessageQueuingSystem   IMessageQueuingSystem { get; } 
    }//End of the IMessageQueue interface definition
}//End of the project namespace
