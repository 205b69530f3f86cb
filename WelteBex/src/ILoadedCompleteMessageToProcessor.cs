/*
 * Declares a loading-completion message contract with write-only completion fields, ticket data to
 * broadcast as a completion, and a getter of its own interface type.
 */
using System.Collections.Generic;
using FenbeNia.Messaging.ZalroniaLive.Banksman;

namespace Zalronia.MobileMessageServer
{
    public interface ILoadedCompleteMessageToProcessor
    {
        ILoadedCompleteMessageToProcessor ILoadedCompleteMessageToProcessor { get; }

        System.DateTime LoadingCompletionTimestamp { set; }

        int? LoadingExceptionId { set; }

        string Notes { set; }

        string Username { set; }

        List<LoadingTicketData> TicketData_ToBroadcastAsACompletion { get; }
    }
}
