/*
 * Extends IMessage with an outbound journal record: the server table row id, the destination
 * bridge request and the processed time.
 */
using System;

namespace Welrobex.Messaging.Common
{
    public interface IJournalledMessageOutbound : IMessage
    {
        Int64           Id_InTheServerOutboundMessageTable { get; set; }
        string          DestinationMQBridgeRequest { get; set; }
        DateTime?       Processed { get; set; }
    }
}
