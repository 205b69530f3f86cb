/*
 * Adds the failure details to a journalled inbound message: its journal-table id, flags for an
 * exception or a validation error, and the text for each.
 */
using System;

namespace Welrobex.Messaging.Common
{
    public interface IJournalledMessageInboundFailed : IJournalledMessageInbound
    {
        string          Id_InTheServerInboundJournalMessageTable { get; set; }
        Boolean         HasException { get; set; }
        Boolean         HasValidationError { get; set; }
        string         ValidationError { get; set; }
        string         ExceptionMessage { get; set; }
        string         ExceptionDetail { get; set; }
    }
}
