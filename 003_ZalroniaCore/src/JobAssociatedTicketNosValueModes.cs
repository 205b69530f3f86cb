namespace Zalronia.Core
{
    /// <summary>
    /// Unknown is -1; the second mode takes 2 from the one before.
    /// </summary>
    public enum JobAssociatedTicketNosValueModes
    {
        Unknown = -1,
        AssociatedTicketReferenceOnly = 1,
        AssociatedTicketReferenceAndWeights,
    }
}
