namespace Zalronia.Core
{
    /// <summary>
    /// Unknown is -1; the second mode takes 2 from the one before. Each screen names the two modes
    /// in its own words (Data/Mixed, IncomingLoadingRefOnly/DefaultValueWithLoadingContextInformation,
    /// Unloading_Reference/Ticket): the reference alone, or the reference with the weights.
    /// ManifestedWithNoConEntries, the setting's default, is neither, so it gets the text with weights.
    /// </summary>
    public enum JobAssociatedTicketNosValueModes
    {
        Unknown = -1,
        ManifestedWithNoConEntries = 0,
        AssociatedTicketReferenceOnly = 1,
        AssociatedTicketReferenceAndWeights,

        Data = AssociatedTicketReferenceOnly,
        IncomingLoadingRefOnly = AssociatedTicketReferenceOnly,
        Unloading_Reference = AssociatedTicketReferenceOnly,
        Mixed = AssociatedTicketReferenceAndWeights,
        DefaultValueWithLoadingContextInformation = AssociatedTicketReferenceAndWeights,
        Ticket = AssociatedTicketReferenceAndWeights,
    }
}
