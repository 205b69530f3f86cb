/*
 * Extends IMessage with the server's journal record of an inbound message: its row id there, the
 * bridge request and device it came from, and how processing turned out.
 */
using System;

namespace Welrobex.Messaging.Common
{
    public interface IJournalledMessageInbound : IMessage
    {
        Int64           Id_InTheServerInboundMessageTable { get; set; }
        string          SourceMQBridgeRequest { get; set; }
        string          DeviceIdentifier { get; set; }

        /// <summary>
        /// Processed is nullable, so an entry can have no processed time.
        /// </summary>
        DateTime?       Processed { get; set; }
        string          OutcomeDescription { get; set; }
        IJournalledMessageInbound  ShallowCopyJournalledMessaged();

        Boolean? ReprocessWithoutValidation { get; set; }
    }
}
