/*
 * Defines MessageQueueTypes, which tags how a queue is used, and the contract that a queuing
 * system backend fulfils. A backend reports its operating mode and configuration, checks whether a
 * queue exists, opens or deletes a queue by name, lists queue names, hands out the failed-inbound
 * queue, and runs a schema step at start-up.
 */
namespace Welrobex.Messaging.Common

{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Enumeration
    /// </summary>
    public enum MessageQueueTypes
    {
        /// <summary>
        /// UnknownJournallingOff is fixed at 0 and UnknownJournallingOn at 99. The members between
        /// them count up from 1, so OutboundJournaled is 1 and InboundFailed is 6.
        /// </summary>
        UnknownJournallingOff = 0,
        OutboundJournaled,
        OutboundNotJournaled,
        OutboundFailed,
        InboundJournalled,
        InboundNotJournalled,
        InboundFailed,
        UnknownJournallingOn = 99
    }

    /// <summary>
    /// summary description for IMessageQueuingSystem
    /// </summary>
    public interface IMessageQueuingSystem
    {
        Queue.OperatingModes QueueingOperatingMode { get; }
        bool                CheckQueueExists(String name);
        IMessageQueue       GetMessageQueueByConfiguredName(String name);
        void                DeleteMessageQueue(String name);
        void                UpgradeSystemDataStorageSchemaOnStartUp();
        List<String>        GetMessageQueueNameList();

        MessagingConfiguration MessagingConfiguration { get; }
        IMessageQueueInboundFailed GetFailedInboundMessageQueue(string QueueNameThatHadFailures, string FailedQueueName);
    }
}
